/*
 * Runs Platform's page readers against saved pages instead of live sites. ShopSiteFixture starts
 * ShopSite's HTTP server on a free port and makes it the default web proxy, so requests for any
 * host are answered from the file under stubs/pages named by host, path and query. IClassFixture
 * creates the fixture once for ShopSiteTests, before its tests run, and its background listener
 * thread is never stopped. The theory compares every list GetPlatformData extracts per site, and
 * the last test follows a shop listing page by page until no new product appears.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ImgDownMethod;
using Xunit;

namespace ImgDownMethod.Tests
{
    // Starts the shop-site stand-in on a free port, serving stubs/pages, and makes it the proxy;
    // it runs until the test process ends.
    public class ShopSiteFixture
    {
        public ShopSiteFixture()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so the server can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The path climbs four levels from the test binaries' directory to reach stubs/pages.
            string pages = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "pages");
            ShopSite.Program.Start(pages, port);
            // WebRequest and WebClient use DefaultWebProxy, so every URL below reaches the local
            // server whatever its host.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }
    }

    public class ShopSiteTests : IClassFixture<ShopSiteFixture>
    {
        /// <summary>
        /// Expected lists are space-separated, so no expected entry can contain a space; "RedDark
        /// Blue" means the two names "RedDark" and "Blue". Null stays null, because some pages are
        /// expected to leave a list unset rather than empty.
        /// </summary>
        private static string[] List(string items)
        {
            return items == null ? null : items.Split(' ');
        }

        /// <summary>
        /// Each case gives the product URL, then the expected platform, title, main images, detail
        /// images, SKU names and SKU images. Entries such as a trailing "http:" are what the
        /// readers produce for these pages and are asserted exactly.
        /// </summary>
        [Theory]
        [InlineData("http://detail.1688.com/offer/1.html", "1688.com", "1688 Sample Offer",
            "http://img.1688.com/a.310x310.jpg http://img.1688.com/b.640x640.jpg",
            "http://img.1688.com/d1.jpg https://img.1688.com/d2.jpg http:",
            "RedDark Blue", "http://img.1688.com/red.jpg http://img.1688.com/blue.jpg")]
        [InlineData("http://item.taobao.com/item.htm?id=1", "taobao.com", "Taobao Sample Item",
            "http://img.taobao.com/m1.jpg http://img.taobao.com/m2.jpg http:",
            "http://img.taobao.com/d1.jpg http://img.taobao.com/d2.jpg",
            "Red Blue", "http://img.taobao.com/s1.jpg http://img.taobao.com/s2.jpg")]
        [InlineData("http://detail.tmall.com/item.htm?id=2", "tmall.com", "Tmall Sample Item",
            "http://img.tmall.com/m1.jpg http://img.tmall.com/m2.jpg",
            "http://img.tmall.com/d1.jpg http://img.tmall.com/d2.jpg",
            "Red Blue", "http://img.tmall.com/s1.jpg http://img.tmall.com/s2.jpg")]
        [InlineData("http://www.ebay.com/itm/Sample-Item/123456789?hash=1", "ebay.com", "eBay Sample Item | eBay",
            "http://i.ebayimg.com/images/g/a,b/s-l900.jpg http://i.ebayimg.com/images/g/c/$_10.JPG http://i.ebayimg.com/images/g/d/s-l900.jpg",
            "http://i.ebayimg.com/d1.jpg http://i.ebayimg.com/d2.jpg",
            "Red(Dark) Blue", "http://i.ebayimg.com/images/g/d/s-l900.jpg http://i.ebayimg.com/images/g/c/$_10.JPG")]
        [InlineData("http://www.ebay.com/itm/No-Picture/123456789?hash=1", "ebay.com", "eBay Item Without Pictures | eBay",
            null, "http://i.ebayimg.com/d1.jpg http://i.ebayimg.com/d2.jpg", null, null)]
        [InlineData("http://www.amazon.com/dp/B0001", "amazon.com", "Amazon Sample Item",
            null,
            "http://images.amazon.com/I/a._SX1300_.jpg http://images.amazon.com/I/b._SY1400_.jpg",
            "Red Blue", "http://images.amazon.com/I/red.jpg http://images.amazon.com/I/blue.jpg")]
        [InlineData("http://item.jd.com/100.html", "jd.com", "JD Sample Item",
            "http://img10.360buyimg.com/da/a.jpg http://img10.360buyimg.com/da/b.jpg",
            "http://img30.360buyimg.com/d1.jpg http://img30.360buyimg.com/d2.jpg http:",
            "Red Blue", "http://img10.360buyimg.com/da/red.jpg http://img10.360buyimg.com/da/blue.jpg")]
        [InlineData("http://product.dangdang.com/100.html", "dangdang.com", "Dangdang Sample Item",
            "http://img3.ddimg.cn/1_u_1.jpg http://img3.ddimg.cn/2_u_1.jpg",
            "http://img3.ddimg.cn/d1.jpg http://img3.ddimg.cn/d2.jpg",
            "Red Blue", "http://img3.ddimg.cn/red_u.jpg http://img3.ddimg.cn/blue_u.jpg")]
        [InlineData("http://www.meilishuo.com/share/item/1", "meilishuo.com", "Meilishuo Sample Item",
            "http://img.meilishuo.net/pic/a.jpg http://img.meilishuo.net/pic/b.png",
            "http://img.meilishuo.net/pic/d1.jpg http://img.meilishuo.net/pic/d2.jpg",
            "Red Blue", "http://img.meilishuo.net/pic/red.jpg http://img.meilishuo.net/pic/blue.jpg")]
        [InlineData("http://auction1.paipai.com/1", "paipai.com", "Paipai Sample Item",
            "http://img.paipai.com/a_u_1.jpg http://img.paipai.com/b_u_1.jpg",
            "http://img.paipai.com/d1.jpg http://img.paipai.com/d2.jpg",
            "Red Blue", "http://img.paipai.com/red.jpg http://img.paipai.com/blue.jpg")]
        [InlineData("http://www.aliexpress.com/item/Sample/1.html", "aliexpress.com", "AliExpress Sample Item",
            "http://ae01.alicdn.com/a.jpg http://ae01.alicdn.com/b.jpg",
            "http://ae01.alicdn.com/d1.jpg http://ae01.alicdn.com/d2.jpg",
            "Red Blue 1-Red", "http://ae01.alicdn.com/red.jpg http://ae01.alicdn.com/blue.jpg http://ae01.alicdn.com/red2.jpg")]
        public void GetPlatformDataReadsAProductPage(string url, string platform, string title, string main, string details, string skuNames, string skuImgs)
        {
            Platform pl = Platform.GetPlatformData(url);
            Assert.Equal(platform, pl.PlatformStr);
            Assert.Equal(title, pl.Titles);
            Assert.Equal(List(main), pl.MainImgList);
            Assert.Equal(List(details), pl.DetailsImgList);
            Assert.Equal(List(skuNames), pl.SkuNameList);
            Assert.Equal(List(skuImgs), pl.SkuImgList);
        }

        [Fact]
        public void GetPlatformDataGivesNullForAnUnsupportedSite()
        {
            // A host that no reader handles gives null instead of an exception, which the example
            // program depends on.
            Assert.Null(Platform.GetPlatformData("http://www.example.com/item/1"));
        }

        [Fact]
        public void ShopListingIsCollectedPageByPage()
        {
            // A shop's home page is expected to map to its asynchronous search listing, whose host
            // is still taobao.com.
            string listing = Platform.GetSPAllProUrl("http://shop1.taobao.com/index.htm");
            Assert.Equal("http://shop1.taobao.com/i/asynSearch.htm?mid=w-1-0&wid=1", listing);
            string rule = Platform.GetProAllPageurl(Platform.GetPlatform(listing));
            string products = "";
            bool isnull = false;
            int page = 0;
            // Pages 1, 2 and 3 are fetched. The third adds no new link and sets isnull, so exactly
            // three requests are made, and products gathers each id once across the pages.
            while (!isnull)
            {
                page++;
                // The URL requested for page 1 is "…&wid=1&pageNo=1", and the server answers it
                // with the file whose name includes that query.
                products = Platform.GetProductsUrl(WebHtml.GetWebClient(listing + rule + page, "utf-8"), "taobao.com", products, out isnull);
            }
            Assert.Equal(3, page);
            Assert.Equal(",http://item.taobao.com/item.htm?id=10001,http://item.taobao.com/item.htm?id=10002,http://item.taobao.com/item.htm?id=10003", products);
        }
    }
}
