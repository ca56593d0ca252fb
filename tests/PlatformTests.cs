/*
 * Checks Platform's string helpers, which need no network. They cover which site a URL belongs to,
 * how image URLs get a scheme, which characters are removed from file names, the paging suffix for
 * each site, and how product links are collected from a listing page.
 */
using ImgDownMethod;
using Xunit;

namespace ImgDownMethod.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void GetPlatformTellsTheHostOfAProductUrl()
        {
            // The expected result is the site domain without the subdomain. A URL without a
            // scheme, or with no host, gives "error".
            Assert.Equal("taobao.com", Platform.GetPlatform("http://item.taobao.com/item.htm?id=1"));
            Assert.Equal("1688.com", Platform.GetPlatform("https://detail.1688.com/offer/123.html"));
            Assert.Equal("jd.com", Platform.GetPlatform("http://item.jd.com/100.html"));
            Assert.Equal("tmall.com", Platform.GetPlatform("http://detail.tmall.com/item.htm?id=5"));
            Assert.Equal("ebay.com", Platform.GetPlatform("http://www.ebay.com/itm/abc/123?hash=1"));
            Assert.Equal("error", Platform.GetPlatform("item.taobao.com/item.htm?id=1"));
            Assert.Equal("error", Platform.GetPlatform("http:/"));
        }

        [Fact]
        public void UrlAndNameRules()
        {
            Assert.Equal("https://img.com/a.jpg", Platform.GetNormalUrl("https://img.com/a.jpg"));
            // A missing scheme becomes http, whether the input starts with "://", "//" or the host
            // itself; an https URL stays as it is.
            Assert.Equal("http://img.com/a.jpg", Platform.GetNormalUrl("://img.com/a.jpg"));
            Assert.Equal("http://img.com/a.jpg", Platform.GetNormalUrl("//img.com/a.jpg"));
            Assert.Equal("http://img.com/a.jpg", Platform.GetNormalUrl("img.com/a.jpg"));
            // The characters \ / : * ? " < > | are removed and spaces are kept, so "R\e/d:
            // *B?l"u<e>|-1" becomes "Red Blue-1".
            Assert.Equal("Red Blue-1", Platform.FilterFileNamed("R\\e/d: *B?l\"u<e>|-1"));
        }

        [Fact]
        public void GetProAllPageurlGivesEachPlatformsPagingRule()
        {
            Assert.Equal("&pageNo=", Platform.GetProAllPageurl("taobao.com"));
            Assert.Equal("?pageNum=", Platform.GetProAllPageurl("1688.com"));
            Assert.Equal("&pageNo=", Platform.GetProAllPageurl("tmall.com"));
            Assert.Equal("&pageNo=", Platform.GetProAllPageurl("95095.com"));
            // jd.com has no paging suffix, so the empty string is expected.
            Assert.Equal("", Platform.GetProAllPageurl("jd.com"));
        }

        [Fact]
        public void GetProductsUrlCollectsNewProductsOnce()
        {
            // The product links sit between the pagination-mini and pagination markers, and they
            // are protocol-relative, so http: must be added.
            string page = "<div class=\"pagination-mini\"></div>"
                + "<a href=\"//item.taobao.com/item.htm?id=10001\">a</a>"
                + "<a href=\"//item.taobao.com/item.htm?id=10002\">b</a>"
                + "<div class=\"pagination\"></div>";
            bool isnull;
            // The list already holds 10001, so only 10002 is appended, after a leading comma, and
            // isnull stays false.
            string list = Platform.GetProductsUrl(page, "taobao.com", ",http://item.taobao.com/item.htm?id=10001", out isnull);
            Assert.Equal(",http://item.taobao.com/item.htm?id=10001,http://item.taobao.com/item.htm?id=10002", list);
            Assert.False(isnull);

            string offers = "<div class=\"offer-list-row\"><a class=\"t\" href=\"//detail.1688.com/offer/55555.html\">x</a></div><div class=\"pagination\">";
            Assert.Equal(",http://detail.1688.com/offer/55555.html", Platform.GetProductsUrl(offers, "1688.com", "", out isnull));
            Assert.False(isnull);

            // A page with no links returns the list unchanged and sets isnull, which a caller uses
            // to stop paging.
            Assert.Equal(list, Platform.GetProductsUrl("<div class=\"pagination-mini\"></div><div class=\"pagination\">", "taobao.com", list, out isnull));
            Assert.True(isnull);
        }
    }
}
