// The library's example: reads one product page and prints what the library finds in it.
using System;
using ImgDownMethod;

namespace Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            // Exactly one argument, the product URL, is accepted; any other count prints the usage
            // and exits with code 2.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example.exe <product-url>");
                return 2;
            }
            Platform pl = Platform.GetPlatformData(args[0]);
            if (pl == null)
            {
                Console.WriteLine("The library does not read this site: " + args[0]);
                return 1;
            }
            Console.WriteLine("platform: " + pl.PlatformStr);
            Console.WriteLine("title: " + pl.Titles);
            // The `?? new string[0]` fallback lets a list missing from the page print nothing
            // instead of throwing.
            foreach (string img in pl.MainImgList ?? new string[0])
                Console.WriteLine("main image: " + img);
            foreach (string img in pl.DetailsImgList ?? new string[0])
                Console.WriteLine("detail image: " + img);
            string[] skuImgs = pl.SkuImgList ?? new string[0];
            string[] skuNames = pl.SkuNameList ?? new string[0];
            // SKU names drive the loop, and an image is matched by index. With 3 names and 2
            // images, the third name prints with an empty image.
            for (int i = 0; i < skuNames.Length; i++)
                Console.WriteLine("sku: " + skuNames[i] + " " + (i < skuImgs.Length ? skuImgs[i] : ""));
            return 0;
        }
    }
}
