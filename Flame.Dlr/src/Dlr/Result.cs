/*
 * Wraps whatever an execution returns. Null and Bad build a new instance on each read: Null holds
 * a Null marker and Bad holds a FlameException.
 */
namespace Flame.Dlr
{
    public class Result
    {
        public object Data { get; set; }

        public static Result Null
        {
            get
            {
                return new Result {Data = new Null()};
            }
        }

        public static Result Bad
        {
            get
            {
                return new Result { Data = new FlameException("Bad Result Format") };
            }
        }
    }
}
