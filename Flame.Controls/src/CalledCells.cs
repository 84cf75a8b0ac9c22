/*
 * A plain list of InOutControl items with no added behaviour.
 */
using System.Collections.Generic;

namespace Flame.Controls
{
    public class CalledCells : List<InOutControl>
    {
        public CalledCells() : base()
        {
            
        }
    }
}
