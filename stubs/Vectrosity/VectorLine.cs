// Stand-in for Vectrosity's VectorLine: the game only declares a field of this type.
namespace Vectrosity
{
    public class VectorLine
    {
    }
}
