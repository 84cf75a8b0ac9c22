/*
 * A named value handed to an executable through AddVariable.
 */
namespace Flame.Dlr
{
    public class Variable
    {
        public string Name { get; set; }
        public object Data { get; set; }
    }
}
