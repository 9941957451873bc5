/// <summary>
/// Heights and insets of a shape's extruded mesh, in the order of SettingsComponent's fields.
/// </summary>
public struct MeshCreatorSettings
{
    public float upperHeight;
    public float upperInset;
    public float bevelHeight;
    public float bevelInset;
    public float baseHeight;
    public float cornerBevel;

    public MeshCreatorSettings(float upperHeight, float upperInset, float bevelHeight, float bevelInset, float baseHeight, float cornerBevel)
    {
        this.upperHeight = upperHeight;
        this.upperInset = upperInset;
        this.bevelHeight = bevelHeight;
        this.bevelInset = bevelInset;
        this.baseHeight = baseHeight;
        this.cornerBevel = cornerBevel;
    }
}
