/*
 * Appends the intellisense icons in a fixed order. On an empty list, method, event, property, type
 * and namespace get indexes 0 to 4.
 */
using System.Windows.Forms;
using Flame.Controls.Common.Properties;

namespace Flame.Controls.Common
{
    public static class ImageListIntellisense
    {
        public static void FillIntellisense(this ImageList imageList)
        {
            imageList.Images.Add(Resources.method);
            imageList.Images.Add(Resources._event);
            imageList.Images.Add(Resources.property);
            imageList.Images.Add(Resources.type);
            imageList.Images.Add(Resources._namespace);
        }
    }
}
