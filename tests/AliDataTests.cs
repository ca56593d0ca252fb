/*
 * Tests AliData's lookups against a data file that is rebuilt for every test. xunit makes a new
 * instance per test, so the constructor deletes Taobao.dat and seeds four Colors, three Site, one
 * Attribute and two ClassList rows before each one. Expected ids follow the insert order: red/1 is
 * 1, red/2 is 2, blue is 3 and green is 4.
 */
using System.Data;
using System.IO;
using System.Linq;
using ImgDownMethod;
using Xunit;

namespace ImgDownMethod.Tests
{
    // One class only: xunit runs classes in parallel, and these tests share Taobao.dat.
    public class AliDataTests
    {
        public AliDataTests()
        {
            // The file is deleted first, so the inserts below start a fresh database and their ids
            // count up from 1, which every assertion relies on.
            File.Delete(Path.Combine(ClassLibrary._Appinfo.StartupPath, "Taobao.dat"));
            AliData.InsertData("insert into Colors (color_str, color_main) values ('red', 1)");
            AliData.InsertData("insert into Colors (color_str, color_main) values ('red', 2)");
            AliData.InsertData("insert into Colors (color_str, color_main) values ('blue', 2)");
            AliData.InsertData("insert into Colors (color_str, color_main) values ('green', 1)");
            AliData.InsertData("insert into Site (s_str, s_a_id) values ('S', 7)");
            AliData.InsertData("insert into Site (s_str, s_a_id) values ('M', 7)");
            AliData.InsertData("insert into Site (s_str, s_a_id) values ('L', 0)");
            AliData.InsertData("insert into Attribute (a_id, a_color_main) values (7, 2)");
            AliData.InsertData("insert into ClassList (ali_id) values (50012345)");
            AliData.InsertData("insert into ClassList (ali_id) values (50099999)");
        }

        /// <summary>
        /// Reads each row's first column as a string, which here is the row id.
        /// </summary>
        private static string[] Ids(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        [Fact]
        public void Colours()
        {
            // The second argument narrows the match by color_main. Blue exists only with main 2,
            // so asking for blue with main 1 gives "".
            Assert.Equal("1", AliData.GetColorID("red"));
            Assert.Equal("2", AliData.GetColorID("red", "2"));
            Assert.Equal("", AliData.GetColorID("blue", "1"));
            Assert.Equal("", AliData.GetColorID("pink"));
            // The argument is an SQL-quoted list, and the rows expected back are those outside it.
            // Excluding red leaves blue (3) and green (4), and adding main 1 leaves only green.
            Assert.Equal(new[] { "3", "4" }, Ids(AliData.GetAllcolor("'red'")));
            Assert.Equal(new[] { "4" }, Ids(AliData.GetAllcolor("'red','blue'", "1")));
        }

        [Fact]
        public void SitesAndAttributes()
        {
            Assert.Equal("2", AliData.GetSite("M"));
            Assert.Equal("", AliData.GetSite("XL"));
            Assert.Equal(new[] { "2" }, Ids(AliData.GetAllSiteWhere_aID("7", "'S'")));
            // A blank a_id is expected to pick the site whose s_a_id is 0, which is L (id 3).
            Assert.Equal(new[] { "3" }, Ids(AliData.GetAllSiteWhere_aID(" ", "'S'")));
            Assert.Equal("2", AliData.GetAttrBycolor_main("7"));
            Assert.Equal("", AliData.GetAttrBycolor_main("8"));
        }

        [Fact]
        public void Categories()
        {
            // Only 50012345 contains "123", so the expected result fits a substring match on
            // ali_id.
            Assert.Equal(new[] { "50012345" }, Ids(AliData.GetClassListDatatable("123")));
            Assert.Empty(Ids(AliData.GetClassListDatatable("777")));
        }

        [Fact]
        public void Tables()
        {
            Assert.Equal(4, AliData.Getdata("Colors").Rows.Count);
            // Deleting an id that no longer exists, or using an unknown table, is expected to
            // return false rather than throw.
            Assert.True(AliData.DelData("Colors", "tb_color_id", "1"));
            Assert.False(AliData.DelData("Colors", "tb_color_id", "1"));
            Assert.Equal(new[] { "2", "3", "4" }, Ids(AliData.Getdata("Colors")));
            Assert.False(AliData.DelData("Missing", "id", "1"));
        }
    }
}
