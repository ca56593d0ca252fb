/*
 * Scrapes product pages from several shopping sites into Platform objects holding main, detail and
 * SKU image URLs, SKU names, the page title and the raw HTML. GetPlatformData picks a per-site
 * scraper by substring match on the URL. Each scraper fetches the page through WebHtml with the
 * site's encoding, cuts out a fragment with one regex, and pulls image URLs from that fragment
 * with another. Most scrapers fetch a second description page for detail images and collect
 * matches into delimited strings before splitting them into arrays. The shop-level helpers turn a
 * shop address into a product-listing URL, give the paging parameter for the same platform key,
 * and add product URLs from a fetched listing page into a running list while skipping duplicates.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

//程序名：平台图片下载
namespace ImgDownMethod
{  
    /// <summary>
    /// Result of one product scrape; each static scraper builds a new instance and fills it with
    /// public setters.
    /// </summary>
    public class Platform
    {
        /// <summary>
        /// The four arrays stay null when their regex found nothing, so callers must null-check
        /// each one; where set, SkuNameList is always set alongside SkuImgList.
        /// </summary>
        private string[] mainimglist;
        private string[] detailsimglist;
        private string[] skuimglist;
        private string[] skunamelist;
        private string urlhtml;
        private string platformstr;
        private string prourl;
        private string titles;
        /// <summary>
        /// Starts as an empty string rather than null because Amazon never assigns DetailsHtml, so
        /// that scraper's result reads "".
        /// </summary>
        private string detailshtml = "";

        /// <summary>
        /// Amazon stores its gallery in DetailsImgList, not here, so MainImgList is null for Amazon
        /// results.
        /// </summary>
        public string[] MainImgList { get { return mainimglist; } set { mainimglist = value; } }//主图集合
        public string[] DetailsImgList { get { return detailsimglist; } set { detailsimglist = value; } }//详情图集合
        public string[] SkuImgList { get { return skuimglist; } set { skuimglist = value; } }//sku图片集合
        public string[] SkuNameList { get { return skunamelist; } set { skunamelist = value; } }//sku名称集合
        public string DetailsHtml { get { return detailshtml; } set { detailshtml = value; } }//详情首页数据
        public string UrlHtml { get { return urlhtml; } set { urlhtml = value; } }//产品URL首页数据
        public string PlatformStr { get { return platformstr; } set { platformstr = value; } }//平台名称
        public string ProUrl { get { return prourl; } set { prourl = value; } }//产品URL
        public string Titles { get { return titles; } set { titles = value; } }//产品标题


        #region 获取平台名称
        /// <summary>
        /// 根据产品url获取平台名称
        /// </summary>
        public static string GetPlatform(string prourl)
        {
            try
            {
                if (prourl.Substring(0, 7) != "http://" && prourl.Substring(0, 8) != "https://")
                    return "error";
                Regex c = new Regex(@"(.*\.|www.|http://)(?<pt>(.*?).(com|cn|com.cn|net|net.cn))", RegexOptions.None);
                return c.Match(prourl).Groups["pt"].Value.ToLower();
            }
            catch
            {
                // Callers compare against the literal "error"; no exception escapes this method.
                return "error";
            }
        }

        /// <summary>
        /// 获取1688上传对象平台数据
        /// </summary>
        public static Platform Alibaba(string ProUrl)
        {
            Platform pl = new Platform();
            // Product page fetched as gb2312; every later regex in this method runs on this text.
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "gb2312");//产品首页数据
            // Accumulator convention used by every scraper: start at "0", append "," plus each
            // hit, so "0" means nothing matched. Otherwise Substring(2) drops the "0," seed, e.g.
            // "0,a.jpg,b.jpg" becomes "a.jpg,b.jpg" and splits to two entries.
            string mainimgurl = "0";//主图数据
            // Greedy [\S\s]* spans from the magnifier icon to the last widget-custom-container on
            // the page, so the gallery block is taken whole.
            string maihtmlp = @"<i class=""icon-mag""[\S\s]*<div class=""widget-custom-container"">";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex1 = @"""original"":""(?<imgUrl>(.*?))""}";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                // Thumbnail size tokens are rewritten to larger ones, e.g. "..._32x32.jpg" becomes
                // "..._310x310.jpg"; URLs without those tokens pass unchanged.
                mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("32x32", "310x310").Replace("64x64", "640x640");
            }
            string detailsimgurl = "0";//详情图数据
            string detplp = @"data-tfs-url=""(?<url>(.*?))"" data";
            // Only the first data-tfs-url on the page is used as the description address, which is
            // fetched separately below.
            string detsurl = new Regex(detplp).Match(htmlstr).Groups["url"].Value;
            string detailshtml = WebHtml.GetHttpWebRequest(detsurl, "gb2312");//详情首页数据
            // Two alternatives share the name imgUrl: an img src (quote possibly
            // backslash-escaped) or an escaped background attribute. .NET returns whichever
            // alternative captured.
            string regex3 = @"(<img(.*?)src=.*?""(?<imgUrl>(.*?))(""|\"")|background=\\""(?<imgUrl>(.*?))\\"")";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                // Protocol-relative URLs ("//img...") get "http:" in front. Escaped slashes from
                // the JSON-like description are removed.
                if (!item.Groups["imgUrl"].Value.ToLower().StartsWith("http:") && !item.Groups["imgUrl"].Value.ToLower().StartsWith("https:"))
                    detailsimgurl = detailsimgurl + ",http:" + item.Groups["imgUrl"].Value.Replace("\\","");
                else
                    detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value.Replace("\\", "");
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Each match starts at a spec-operator div and lazily takes the first "name" and then
            // the first "original" after it, so names and images are paired by position.
            MatchCollection mcc = new Regex(@"<div class=""unit-detail-spec-operator"".*?name"":""(?<skuname>.*?)"".*?original"":""(?<sku>.*?)""").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                skuimgurl = skuimgurl + "," + item.Groups["sku"].Value;
                // FilterFileNamed strips the characters Windows forbids in file names.
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                // Here and below, one entry is added to each of the SKU strings per match, so
                // SkuImgList and SkuNameList come out the same length.
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            // Without RegexOptions.Singleline, .*? stops at a newline, so a title split across
            // lines yields an empty string.
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            // DetailsHtml is the fetched description page, not a fragment of the product page.
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "1688.com";
            pl.ProUrl = ProUrl;
            return pl;
        }

        /// <summary>
        /// 获取淘宝平台数据
        /// </summary>
        public static Platform Taobao(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "gb2312");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Greedy match from the selected thumbnail li to the last </ul> in the page; any later
            // list on the page is swept in as well.
            string maihtmlp = @"<li.*?class=""tb-selected"".*?>[\S\s]*</ul>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex2 = @"<img.*?src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex2).Matches(mainhtml))
            {
                if (!item.Groups["imgUrl"].Value.StartsWith("http:") && !item.Groups["imgUrl"].Value.StartsWith("https:"))
                    mainimgurl = mainimgurl + ",http:" + item.Groups["imgUrl"].Value.Replace("_60x60q90.jpg","").Replace("_50x50.jpg", "");
                else
                    mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("_60x60q90.jpg", "").Replace("_50x50.jpg", "");
            }
            string detailsimgurl = "0";//详情图数据
            string detplp = @"(?<url>dsc.taobaocdn.com(.*?))(""|')";
            string detsurl = new Regex(detplp).Match(htmlstr).Groups["url"].Value;
            string detailshtml = WebHtml.GetHttpWebRequest("http://" + detsurl, "gb2312");//详情首页数据


            // Same shared-name alternation as Alibaba, but with plain (unescaped) quotes.
            string regex3 = @"(<img(.*?)src=""(?<imgUrl>(.*?))""|background=""(?<imgUrl>(.*?))"")";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }

            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Each match takes a background:url(...) and the first <span> text after it, so image
            // and name come from the same swatch.
            MatchCollection mcc = new Regex(@"background:url\((?<sku>.*?)\)[\S\s]*?<span>(?<skuname>.*?)</span>").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                // The "http:" prefix is added with no scheme check, unlike the main images above.
                skuimgurl = skuimgurl + ",http:" + item.Groups["sku"].Value.Replace("_30x30.jpg", "");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "taobao.com";
            pl.ProUrl = ProUrl;
            return pl;
        }

        /// <summary>
        /// 获取天猫平台数据
        /// </summary>
        public static Platform Tmall(string ProUrl)
        {
            Platform pl = new Platform();
            // Tmall fetches through GetWebClient rather than GetHttpWebRequest, still as gb2312.
            string htmlstr = WebHtml.GetWebClient(ProUrl, "gb2312");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Lazy [\S\s]*? stops at the first </ul> after the thumbnail list, so only that list
            // is scanned.
            string maihtmlp = @"<ul id=""J_UlThumb"" class=""tb-thumb tm-clear"">[\S\s]*?</ul>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex2 = @"<img.*?src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex2).Matches(mainhtml))
            {
                // Every thumbnail gets "http:" unconditionally, so only protocol-relative sources
                // yield working URLs.
                mainimgurl = mainimgurl + ",http:" + item.Groups["imgUrl"].Value.Replace("_60x60q90.jpg", "").Replace("_50x50.jpg", "");
            }
            string detailsimgurl = "0";//详情图数据
            // The description address comes from the descUrl JSON field and is protocol-relative,
            // hence the "http:" prefix on the fetch.
            string detplp = @"descUrl"":""(?<url>(.*?))"",";
            string detsurl = new Regex(detplp).Match(htmlstr).Groups["url"].Value;
            string detailshtml = WebHtml.GetWebClient("http:" + detsurl, "gb2312");//详情首页数据
            string regex3 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Name comes from the li title and the image from the next background:url after it.
            MatchCollection mcc = new Regex(@"<li data-value.*?title=""(?<skuname>.*?)""[\S\s]*?background:url\((?<sku>.*?)\)").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                // Cutting "_40x40q90.jpg" leaves the full-size image address.
                skuimgurl = skuimgurl + ",http:" + item.Groups["sku"].Value.Replace("_40x40q90.jpg","");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "tmall.com";
            pl.ProUrl = ProUrl;
            return pl;
        }


        /// <summary>
        /// 获取ebay平台数据
        /// </summary>
        public static Platform Ebay(string ProUrl)
        {
            Platform pl = new Platform();
            // eBay pages are read as utf-8.
            string htmlstr = WebHtml.GetWebClient(ProUrl, "utf-8");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Greedy span between either of two start markers and the last of two end markers.
            string maihtmlp = @"(spTd"":""vv4-[0-9]{1,2}_sp"",""|<div id=""vi_main_img_fs"")[\S\s]*(""thWidth""|<div class=""sel hide"">)";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            // Matches both JSON-style src":"..." and attribute-style src="...".
            string regex1 = @"src(\"":\""|=\"")(?<imgUrl>(.*?))\""";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                // Only absolute http(s) URLs are kept.
                if (item.Groups["imgUrl"].Value.StartsWith("http"))
                    mainimgurl = mainimgurl + "[douhao]" + item.Groups["imgUrl"].Value.Replace("$_14.JPG", "$_10.JPG").Replace("s-l64", "s-l900");
            }
            #region
            // First fallback, run only when the pass above found nothing: scan the slider block's
            // img tags.
            if(mainimgurl=="0")//基于内容做匹配
            {
                maihtmlp = @"<div id=""vi_main_img_fs_slider""[\S\s]*?<div class=""sel hide"">";
                mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
                string regex4 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
                foreach (Match item in new Regex(regex4).Matches(mainhtml))
                {
                    if (item.Groups["imgUrl"].Value.StartsWith("http"))
                        mainimgurl = mainimgurl + "[douhao]" + item.Groups["imgUrl"].Value.Replace("$_14.JPG", "$_10.JPG").Replace("s-l64", "s-l900").Replace("60_14.JPG","60_10.JPG");
                }
            }
            // Last fallback: scan the whole document for img tags with id icImg, skipping URLs
            // already in the list.
            if (mainimgurl == "0")//基于内容做匹配
            {
                maihtmlp = @"<html[\S\s]*?</html>";
                mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
                string regex4 = @"<img(.*?)id=""icImg""(.*?)src=""(?<imgUrl>(.*?))""";
                foreach (Match item in new Regex(regex4).Matches(mainhtml))
                {
                    if (item.Groups["imgUrl"].Value.StartsWith("http") &&!mainimgurl.Contains(item.Groups["imgUrl"].Value))
                        mainimgurl = mainimgurl + "[douhao]" + item.Groups["imgUrl"].Value.Replace("$_14.JPG", "$_10.JPG").Replace("s-l64", "s-l900").Replace("60_14.JPG", "60_10.JPG");
                }       
            }
            #endregion
            string detailsimgurl = "0";//详情图数据
            // Greedy .* finds the last "/" followed by up to 15 digits and a "?". For
            // ".../itm/abc/123456?hash=x" the id is "123456". With no "?" in the URL the id is
            // empty.
            string itemid=new Regex(@".*/(?<id>[0-9]{0,15})\?").Match(ProUrl).Groups["id"].Value;//产品明细id
            // Fixed description endpoint with the item id inserted; every other query value is a
            // literal.
            string detsurl = @"http://vi.vipr.ebaydesc.com/ws/eBayISAPI.dll?ViewItemDescV4&item="+ itemid + @"&t=1422269026000&tid=10&category=50447&seller=sampleseller01&vipguid=0df3350c14c0a5e66699d612ffe57869&excTrk=1&tto=3500&lsite=100&ittenable=false&domain=ebay.com&descgauge=1";//详情页面地址//产品详情页url
            string detailshtml = WebHtml.GetWebClient(detsurl, "utf-8");//详情首页数据
            string regex3 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                // The length check keeps Substring(0, 4) from throwing on src values shorter than
                // four characters.
                if (item.Groups["imgUrl"].Value.Length > 3 )
                {
                    if (item.Groups["imgUrl"].Value.Substring(0, 4) == "http")
                        detailsimgurl = detailsimgurl + "[douhao]" + item.Groups["imgUrl"].Value;
                }
            }
            #region//sku处理方式
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Cuts the color select from its opening tag to the first following </div>, and the
            // option names are read from that fragment.
            string ddpancp = new Regex("<select name=\"Colo[\\S\\s]*?</div>").Match(htmlstr).Value;//sku名称部分
            MatchCollection ddskunamecol = new Regex("<option id=\"msku-opt.*?>(?<skuname>.*?)</option>").Matches(ddpancp);//sku名称集合
            // MainImgList must be set before the SKU loop below, because that loop takes SKU
            // images from it by index.
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(9).Split(new string[] { "[douhao]" }, StringSplitOptions.None);
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(9).Split(new string[] { "[douhao]" }, StringSplitOptions.None);
            }
            // Positional counter, used as the fallback image index for the n-th option.
            int jishuqi = 0;
            foreach (Match item in ddskunamecol)//遍历type类型名称
            {
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);//图片名称部分
                // Regex.Escape makes option names containing regex metacharacters match literally.
                // The id is the first valueId after that name in the page.
                string ddid = new Regex(Regex.Escape(item.Groups["skuname"].Value) + @".*?valueId"":(?<id>(.*?)),").Match(htmlstr).Groups["id"].Value;//type对应的ID
                try
                {
                    // The id is looked up as "id":[n in the page, and n is parsed as an index into
                    // MainImgList. An empty id makes int.Parse throw, as does a missing list or an
                    // index past its end, and each of these lands in the catch.
                    skuimgurl = skuimgurl + "," + pl.MainImgList[int.Parse(new Regex("\"" + ddid + "\":\\[(?<skuid>.*?)(\\]|,)").Match(htmlstr).Groups["skuid"].Value)];//图片URL   
                }
                catch
                {
                    // Fallback uses the option's position, e.g. the third option takes
                    // MainImgList[2] if there are at least three images. When this also fails, the
                    // name is still appended but no image is, so SkuNameList can be longer than
                    // SkuImgList.
                    if (pl.MainImgList != null && pl.MainImgList.Length > jishuqi)
                    {
                        skuimgurl = skuimgurl + "," + pl.MainImgList[jishuqi];//图片URL   
                    }
                }
                jishuqi++;
            }
            if (skuimgurl != "0")
            {
                // SKU strings use a comma and the "0," seed, unlike the "[douhao]" main and detail
                // lists.
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            #endregion
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "ebay.com";
            pl.ProUrl = ProUrl;
            return pl;
        }

        /// <summary>
        /// 获取amazon平台数据
        /// </summary>
        public static Platform Amazon(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "utf-8");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Whole document between <html and the last </html> is the search area for the first
            // pass.
            string maihtmlp = @"<html[\S\s]*</html>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex1 = @"(""main"":{""|<img src="" + '""' + ""|mainUrl\"":\"")(?<imgUrl>.*?)(\"":|\""+|\"",)";
            MatchCollection col = new Regex(regex1).Matches(mainhtml);
            // When the JSON-style pass finds nothing, fall back to img tags inside the image-block
            // container.
            if (col.Count <= 0)
            {
                maihtmlp = @"<div id=""kib-container""[\S\s]*<div id=""kib-ma-container-base""";
                mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
                string regex2 = @"<img.*?src=""(?<imgUrl>(.*?))""";
                col = new Regex(regex2).Matches(mainhtml);
            }
            foreach (Match item in col)
            {
                // Size markers are rewritten by inserting a digit, e.g. "_SX38_" becomes "_SX138_"
                // and "_SY50_" becomes "_SY150_".
                mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("_SX", "_SX1").Replace("AA300_.jpg","AA900_.jpg").Replace("_SY","_SY1");
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Two alternatives, swatch divs or table cells, each giving an image src followed by
            // its alt text as the name.
            MatchCollection mcc = new Regex(@"<div class=""twisterImageDiv[\S\s]*?src=""(?<sku>.*?)"".*?alt=""(?<skuname>.*?)""|<td class=""a-text-center[\S\s]*?src=""(?<sku>.*?)""[\S\s]*?alt=""(?<skuname>.*?)""").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                skuimgurl = skuimgurl + "," + item.Groups["sku"].Value.Replace("_SS36_.","");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            if (mainimgurl != "0")
            {
                // Gallery images go to DetailsImgList. MainImgList stays null, and no description
                // page is fetched.
                pl.DetailsImgList = mainimgurl.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "amazon.com";
            pl.ProUrl = ProUrl;
            return pl;
        }

        /// <summary>
        /// 获取京东平台数据
        /// </summary>
        public static Platform Jd(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "gb2312");//产品首页数据
            string mainimgurl = "0";//主图数据
            string maihtmlp = @"<ul class=""lh"">[\S\s]*</ul>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            // JD's gallery uses single-quoted src attributes.
            string regex1 = @"<img(.*?)src='(?<imgUrl>(.*?))'";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                // Protocol-relative thumbnails get "http:" and "/n5/" is swapped for "/da/".
                mainimgurl = mainimgurl + ",http:" + item.Groups["imgUrl"].Value.Replace("/n5/", "/da/");
            }

            string detailsimgurl = "0";//详情图数据
            string detplp = @"desc: '(?<url>(.*?))'";
            // The description address comes from a desc: '...' script value and is
            // protocol-relative.
            string detsurl = "http:" + new Regex(detplp).Match(htmlstr).Groups["url"].Value;//详情图片地址
            string detailshtml = WebHtml.GetHttpWebRequest(detsurl, "gb2312");//详情首页数据
            // Matches data-lazyload attributes whose quotes are backslash-escaped inside the
            // fetched description text.
            string regex3 = @"<img(.*?)data-lazyload=\\""(?<imgUrl>(.*?))\\""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                // Only the "http:" prefix is tested here.
                if (!item.Groups["imgUrl"].Value.StartsWith("http:"))
                    detailsimgurl = detailsimgurl + ",http:" + item.Groups["imgUrl"].Value;
                else
                    detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // Each item div gives a title as the name and the first src after it as the image;
            // both "/n5/" and "/n9/" map to "/da/".
            MatchCollection ggsd = new Regex(@"<div class=""item"">.*?title=""(?<skuname>.*?)"".*?src=""(?<sku>.*?)""").Matches(htmlstr);
            foreach (Match item in ggsd)
            {
                skuimgurl = skuimgurl + ",http:" + item.Groups["sku"].Value.Replace("/n5/", "/da/").Replace("/n9/", "/da/");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "jd.com";
            pl.ProUrl = ProUrl;
            return pl;
        }


        /// <summary>
        /// 获取当当平台数据
        /// </summary>
        public static Platform Dangdang(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "gb2312");//产品首页数据
            string mainimgurl = "0";//主图数据
            string maihtmlp = @"<ul class=""pic_list clearfix""[\S\s]*?</ul>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex1 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                // "_x_" in the file name is replaced by "_u_".
                mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("_x_", "_u_");
            }
            string detailsimgurl = "0";//详情图数据
            // No second fetch: details are read from the product page, from right_content to the
            // last </div>, and DetailsHtml keeps that fragment.
            string detplp = @"<div class=""right_content"">[\S\s]*</div>";
            string detailshtml = new Regex(detplp).Match(htmlstr).ToString();//详情首页数据;
            string regex3 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            MatchCollection mcc = new Regex(@"<a href=""javascript:void\(0\);"".*?title=""(?<skuname>.*?)"".*?src=""(?<sku>.*?)""").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                // "_b.jpg" is replaced by "_u.jpg".
                skuimgurl = skuimgurl + "," + item.Groups["sku"].Value.Replace("_b.jpg", "_u.jpg");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "dangdang.com";
            pl.ProUrl = ProUrl;
            return pl;
        }


        /// <summary>
        /// 获取美丽说平台数据
        /// </summary>
        public static Platform Meilishuo(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "utf-8");//产品首页数据
            string mainimgurl = "0";//主图数据
            string maihtmlp = @"<div class=""item-pic-thumb js-pic-thumb"">[\S\s]*?</div>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            // Gallery images are read from bsrc attributes.
            string regex1 = @"bsrc=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                // Keeps only the first http URL ending in jpg, png or gif inside the attribute;
                // with no such URL an empty entry is appended.
                mainimgurl = mainimgurl + "," + new Regex(@"http://.*?\.(jpg|png|gif)").Match(item.Groups["imgUrl"].Value).Value;
            }
            string detailsimgurl = "0";//详情图数据
            // Greedy fragment from the product-detail tab label to the short_show div; detail
            // images are read from asrc attributes within it.
            string detplp = @"class=""tabArea cur"">商品详情[\S\s]*<div id=""short_show"">";
            string detailshtml = new Regex(detplp).Match(htmlstr).ToString();//详情首页数据;
            string regex3 = @"asrc=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            MatchCollection mcc = new Regex(@"class=""js-item item-color-img"".*?bsrc=""(?<sku>.*?)"".*?title=""(?<skuname>.*?)""").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                skuimgurl = skuimgurl + "," + new Regex(@"http://.*?\.(jpg|png|gif)").Match(item.Groups["sku"].Value).Value;
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "meilishuo.com";
            pl.ProUrl = ProUrl;
            return pl;
        }


        /// <summary>
        /// 获取拍拍平台对象数据
        /// </summary>
        public static Platform Paipai(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "gb2312");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Lazy match from ", picList:[[" to the first "],", so only the first image group is
            // taken.
            string maihtmlp = @", picList:\[\[[\S\s]*?\],";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            // Every double-quoted string in that fragment becomes an image entry.
            string regex1 = @"""(?<imgUrl>.*?)""";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("_x_", "_u_");
            }
            string detailsimgurl = "0";//详情图数据
            // Detail fragment lies between the begin and end custom-code markers in the page.
            string detplp = @"begin:自定义代码[\S\s]*end:自定义代码";
            string detailshtml = new Regex(detplp).Match(htmlstr).ToString();//详情首页数据;
            string regex3 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            // The name is the part of the li id after its second hyphen, e.g. id="a-b-Red" gives
            // "Red", and the image comes from the following info-img.
            MatchCollection mcc = new Regex(@"<li id=.*?-.*?-(?<skuname>.*?)"".*?info-img=""(?<sku>.*?)""").Matches(htmlstr);
            foreach (Match item in mcc)
            {
                skuimgurl = skuimgurl + "," + item.Groups["sku"].Value.Replace("_40x40q90.jpg", "");
                skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "paipai.com";
            pl.ProUrl = ProUrl;
            return pl;
        }

        /// <summary>
        /// 获取速卖通平台对象数据
        /// </summary>
        public static Platform Aliexpress(string ProUrl)
        {
            Platform pl = new Platform();
            string htmlstr = WebHtml.GetHttpWebRequest(ProUrl, "utf-8");//产品首页数据
            string mainimgurl = "0";//主图数据
            // Greedy from either thumbnail list opening to the last </ul> in the page.
            string maihtmlp = @"(<ul class=""image-nav util-clearfix"">|<ul class=""image-thumb-list"")[\S\s]*</ul>";
            string mainhtml = new Regex(maihtmlp).Match(htmlstr).ToString();
            string regex1 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex1).Matches(mainhtml))
            {
                mainimgurl = mainimgurl + "," + item.Groups["imgUrl"].Value.Replace("_50x50.jpg", "");
            }
            string detailsimgurl = "0";//详情图数据
            string detplp = @"window.runParams.descUrl=""(?<url>(.*?))"";";
            string detsurl = new Regex(detplp).Match(htmlstr).Groups["url"].Value;
            // GetNormalUrl adds a scheme when descUrl lacks one, and the fetch uses GetWebRequest.
            string detailshtml = WebHtml.GetWebRequest(GetNormalUrl(detsurl), "utf-8");//详情首页数据
            string regex3 = @"<img(.*?)src=""(?<imgUrl>(.*?))""";
            foreach (Match item in new Regex(regex3).Matches(detailshtml))
            {
                detailsimgurl = detailsimgurl + "," + item.Groups["imgUrl"].Value;
            }
            string skuimgurl = "0";//sku图形数据
            string skunamestr = "0";//sku名称
            MatchCollection mcc = new Regex(@"<a (class=""sku-value|data-role=""sku"").*?title=""(?<skuname>.*?)"".*?bigpic=""(?<sku>.*?)""").Matches(htmlstr);
            // One counter shared by all names, not kept per name.
            int shuliang = 0;
            foreach (Match item in mcc)
            {
                skuimgurl = skuimgurl + "," + item.Groups["sku"].Value;
                // Repeated names get the running count as a prefix so entries stay distinct: Red,
                // Red, Blue, Blue gives "Red", "1-Red", "Blue", "2-Blue".
                if (!skunamestr.Contains("," + FilterFileNamed(item.Groups["skuname"].Value)))
                    skunamestr = skunamestr + "," + FilterFileNamed(item.Groups["skuname"].Value);
                else
                {
                    shuliang++;
                    skunamestr = skunamestr + "," + shuliang + "-" + FilterFileNamed(item.Groups["skuname"].Value);
                }
            }
            if (mainimgurl != "0")
            {
                pl.MainImgList = mainimgurl.Substring(2).Split(',');
            }
            if (detailsimgurl != "0")
            {
                pl.DetailsImgList = detailsimgurl.Substring(2).Split(',');
            }
            pl.Titles = new Regex(@"<title>(?<titlestr>.*?)</title>", RegexOptions.IgnoreCase).Match(htmlstr).Groups["titlestr"].Value;//产品标题
            if (skuimgurl != "0")
            {
                pl.SkuImgList = skuimgurl.Substring(2).Split(',');
                pl.SkuNameList = skunamestr.Substring(2).Split(',');
            }
            pl.DetailsHtml = detailshtml;
            pl.UrlHtml = htmlstr;
            pl.PlatformStr = "aliexpress.com";
            pl.ProUrl = ProUrl;
            return pl;
        }
        #endregion

        #region 判断调用获取平台类型的方法
        /// <summary>
        /// 获取平台类型的方法
        /// </summary>
        public static Platform GetPlatformData(string prourl)
        {
            // Substring tests run against the whole URL in this order, and the first hit wins;
            // "95095.com" is routed to Tmall. Returns null when no site matches, so callers must
            // check.
            if (prourl.Contains("1688.com"))
                return Alibaba(prourl);
            if (prourl.Contains("ebay.com"))
                return Ebay(prourl);
            if (prourl.Contains("amazon.com"))
                return Amazon(prourl);
            if (prourl.Contains("aliexpress.com"))
                return Aliexpress(prourl);
            if (prourl.Contains("taobao.com"))
                return Taobao(prourl);
            if (prourl.Contains("tmall.com") || prourl.Contains("95095.com"))
                return Tmall(prourl);
            if (prourl.Contains("jd.com"))
                return Jd(prourl);
            if (prourl.Contains("meilishuo.com"))
                return Meilishuo(prourl);
            if (prourl.Contains("dangdang.com"))
                return Dangdang(prourl);
            if (prourl.Contains("paipai.com"))
                return Paipai(prourl);
            return null;
        }
        #endregion


        #region 采集所有产品url（通过店铺首页）

        /// <summary>
        /// 获取店铺地址所有产品url
        /// </summary>
        public static string GetSPAllProUrl(string spurl)
        {
            string spurl1 = TreatmentForNormalPlatform(spurl);//商铺首页数据处理
            string platform = GetPlatform(spurl1);//获取平台名称
            string spallproductsurl = "";
            if (platform == "taobao.com")
            {
                // Reads the shop's search page and appends the J_ShopAsynSearchURL value to the
                // shop root.
                string shophtml = WebHtml.GetWebClient(spurl1 + "/search.htm", "utf-8");
                spallproductsurl = spurl1 + new Regex("J_ShopAsynSearchURL.*?value=\"(?<prourl>.*?)\"").Match(shophtml).Groups["prourl"].Value;
            }
            else if (platform == "1688.com")
            {
                // The 1688 list URL has no query string, which is why GetProAllPageurl returns a
                // "?" form for it.
                spallproductsurl = spurl1 + "/page/offerlist.htm";
            }
            else if (platform == "tmall.com" || platform == "95095.com")
            {
                // Fixed async-search path and query appended to the shop root; it already carries
                // a query, so paging uses "&".
                spallproductsurl = spurl1 + "/i/asynSearch.htm?mid=w-2858942526-0&wid=2858942526&path=/search.htm&amp;search=y&amp;spm=a220o.1000855.w5001-10749795001.12.wKspFo&amp;scene=taobao_shop";
            }
            // Platforms other than the three handled return an empty string.
            return spallproductsurl;
        }

        /// <summary>
        /// 处理店铺首页Url,只需要商铺的首页
        /// </summary>
        public static string TreatmentForNormalPlatform(string spurl)
        {
            // Lazy pt stops at the first listed suffix after at least one character, so the scheme
            // is kept and everything after the host is dropped.
            Regex c = new Regex(@"(?<pt>(.*?).(com|cn|com.cn|net|net.cn))", RegexOptions.None);
            return c.Match(spurl).Groups["pt"].Value.ToLower();
        }
        #endregion

        #region 获取店铺下产品列表分页url规则
        /// <summary>
        /// 获取分页地址规则
        /// </summary>
        public static string GetProAllPageurl(string platform)
        {
            string guize = "";
            // Returns the query fragment to which a page number is appended; unknown platforms get
            // "".
            switch (platform)
            {
                case "taobao.com":
                    guize = "&pageNo=";
                    break;
                case "1688.com":
                    guize = "?pageNum=";
                    break;
                case "95095.com":
                case "tmall.com":
                    guize = "&pageNo=";
                    break;
                default:
                    break;
            }
            return guize;
        }
        #endregion


        #region 获取店铺下产品urls
        /// <summary>
        /// 根据平台名称获取首页产品集合
        /// </summary>
        public static string GetProductsUrl(string html, string Platform, string allprolist,out bool isnull)
        {
            // proallp cuts the product block out of the listing page; proallh then finds product
            // URLs inside that block.
            string proallp = "";
            string proallh = "";
            switch (Platform)
            {
                case "taobao.com":
                    proallh = @"href=(.*?)(?<url>item.taobao.com/item.htm\?id=[0-9]{4,20})";
                    proallp = @"pagination-mini[\s\S]*pagination";
                    break;
                case "1688.com":
                    proallh = @"<a(.*)href=""(?<url>(//detail.1688.com/offer/[0-9]{4,20}.html))""";
                    proallp = @"offer-list-row[\s\S]*pagination";
                    break;
                case "95095.com":
                case "tmall.com":
                    proallh = "\"(?<url>(//detail.tmall.com/item.htm\\?id=[0-9]{4,15}))";
                    proallp = @"J_TItems[\s\S]*list_atpanel_param";
                    break;
                default:
                    break;
            }
            Regex reg5 = new Regex(proallp, RegexOptions.IgnoreCase);//获取包含所有产品的体的数据Regex.IgnoreCase:
            // From here on, html holds only the product block; with no match it is empty and no
            // URLs are found.
            html = reg5.Match(html).ToString();//当前页包含所有产品的体的数据
            Regex reg6 = new Regex(proallh, RegexOptions.IgnoreCase);//获取产品URL
            MatchCollection col = reg6.Matches(html);//url集合
            int shuliang = 0;
            foreach (Match item in col)
            {
                string sstrs = "";
                if (item.Groups["url"].Value.Substring(0, 7) != "http://")
                    sstrs = ",http://" + item.Groups["url"].Value.Replace("//", "");
                else
                    sstrs = "," + item.Groups["url"].Value;
                // Dedupe looks for the whole entry: ",url," in the list with a comma added at its end.
                if (!(allprolist + ",").Contains(sstrs + ","))
                {
                    allprolist = allprolist + sstrs;
                    shuliang++;
                }
            }
            // isnull is true when no new URL was added, including a page whose products were all
            // duplicates.
            if (shuliang > 0)
            {
                isnull = false;
            }
            else
            {
                isnull = true;
            }
            return allprolist;
        }
        #endregion

        #region 过滤特殊字符
        /// <summary>
        /// 过滤特殊字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string FilterFileNamed(string str)
        {
            // Removes the nine characters Windows forbids in file names. A null argument throws
            // from Replace.
            string result = str;
            result = result.Replace("\\", "");
            result = result.Replace("/", "");
            result = result.Replace(":", "");
            result = result.Replace("*", "");
            result = result.Replace("?", "");
            result = result.Replace("\"", "");
            result = result.Replace("<", "");
            result = result.Replace(">", "");
            result = result.Replace("|", "");
            return result;
        }
        #endregion

        #region 正则化产品url
        /// <summary>
        /// 得到正常的url
        /// </summary>
        public static string GetNormalUrl(string sourl)
        {
            if(new Regex("(http|https)://.*?").IsMatch(sourl))
            {
                return sourl;
            }
            if (sourl.Contains("://"))
            {
                return "http" + sourl;
            }
            if (sourl.Contains("//"))
            {
                return "http:" + sourl;
            }
            return "http://" + sourl;
        }
        #endregion
    }
}
