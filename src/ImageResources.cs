using DevExpress.Utils.Svg;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal sealed class ImageResources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal ImageResources()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (resourceMan == null)
        {
            resourceMan = new ResourceManager("BackUpOnDropbox.Properties.ImageResources", typeof(ImageResources).Assembly);
        }
        return resourceMan;
    }

    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static SvgImage GetSvgImage1()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage1", resourceCulture);
    }

    internal static SvgImage GetSvgImage2()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage2", resourceCulture);
    }

    internal static SvgImage GetSvgImage3()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage3", resourceCulture);
    }

    internal static SvgImage GetSvgImage4()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage4", resourceCulture);
    }

    internal static SvgImage GetSvgImage5()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage5", resourceCulture);
    }

    internal static SvgImage GetSvgImage6()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage6", resourceCulture);
    }

    internal static SvgImage GetSvgImage7()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage7", resourceCulture);
    }

    internal static Bitmap GetBitmap1()
    {
        return (Bitmap)GetResourceManager().GetObject("Bitmap1", resourceCulture);
    }

    internal static Bitmap GetBitmap2()
    {
        return (Bitmap)GetResourceManager().GetObject("Bitmap2", resourceCulture);
    }

    internal static Bitmap GetBitmap3()
    {
        return (Bitmap)GetResourceManager().GetObject("Bitmap3", resourceCulture);
    }

    internal static SvgImage GetSvgImage8()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage8", resourceCulture);
    }

    internal static SvgImage GetSvgImage9()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage9", resourceCulture);
    }

    internal static SvgImage GetSvgImage10()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage10", resourceCulture);
    }

    internal static SvgImage GetSvgImage11()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage11", resourceCulture);
    }

    internal static SvgImage GetSvgImage12()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage12", resourceCulture);
    }

    internal static SvgImage GetSvgImage13()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage13", resourceCulture);
    }

    internal static SvgImage GetSvgImage14()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage14", resourceCulture);
    }

    internal static SvgImage GetSvgImage15()
    {
        return (SvgImage)GetResourceManager().GetObject("SvgImage15", resourceCulture);
    }
}
