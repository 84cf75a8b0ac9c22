/*
 * A marker value for a result that carries no data; its text form is empty.
 */
namespace Flame.Dlr
{
    public class Null
    {
        public override string ToString()
        {
            return "";
        }
    }
}
