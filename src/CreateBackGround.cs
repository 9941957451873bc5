/*
 * Builds a vertical gradient backdrop for the camera on the same GameObject. Start first widens
 * the orthographic size so at least 11 world units fit across the screen. It then builds a quad
 * covering the camera's full height, with topColor along its top edge and bottomColor along its
 * bottom edge. The first build creates a sibling GameObject with the loaded material, and later
 * builds only swap its mesh.
 */
using static GameSlash.GameBattleResource;
using UnityEngine;

public class CreateBackGround : MonoBehaviour
{
    private Camera _camera;

    public Color topColor = Color.blue;
    public Color bottomColor = Color.white;
    
    /// <summary>
    /// mesh网格
    /// </summary>
    MeshFilter meshFilter;

    void Start()
    {
        _camera = GetComponent<Camera>();
        InitCamera();
        CreateBackGroundMesh();
    }

    void InitCamera()
    {
        float width = 11;
        float tempcamerasize = _camera.orthographicSize;
        // Aspect ratio as width over height. For example, a 9:16 portrait screen gives 0.5625, so
        // a size of 5 shows only 5.625 units across; that is below 11, so the size becomes 11 / 2
        // / 0.5625 ≈ 9.78.
        float rate = Screen.width * 1.0f / Screen.height;
        float allwidth = tempcamerasize * 2 * rate;
        if (allwidth < width)
        {
            tempcamerasize = width / 2 / rate;
            _camera.orthographicSize = tempcamerasize;
        }
    }

    public void CreateBackGroundMesh()
    {
        Mesh mesh = new Mesh();
        // InitCamera must run before this, because the quad's height is taken from the adjusted
        // size.
        float camerasize = _camera.orthographicSize;
        mesh.vertices = new Vector3[]
        {
            new Vector3(-50, camerasize, 1f),
            new Vector3(50, camerasize, 1f),
            new Vector3(-50, -camerasize, 1f),
            new Vector3(50, -camerasize, 1f),
        };
        // Two triangles, 0-1-2 and 1-3-2, cover the quad. The colors below follow the same vertex
        // order, so interpolation between the top pair and the bottom pair produces the gradient.
        mesh.triangles = new int[]
        {
            0, 1, 2, 1,3,2,
        };
        mesh.colors = new Color[]
        {
            topColor,topColor,bottomColor,bottomColor,
        };
        
        if (meshFilter == null)
        {
            var shareMaterial = (Material) BattleResource.GetAsset("M_Background");
            var go = new GameObject("Gradient Plane", typeof(MeshFilter), typeof(MeshRenderer));
            meshFilter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
            meshFilter.mesh = mesh;
            Renderer meshRenderer = go.GetComponent<Renderer>();
            meshRenderer.material = shareMaterial;
            // The plane shares the camera's parent, so it sits beside the camera rather than under
            // it.
            go.transform.SetParent(gameObject.transform.parent);
        }
        else
        {
            meshFilter.mesh = mesh;
        }
    }
}
