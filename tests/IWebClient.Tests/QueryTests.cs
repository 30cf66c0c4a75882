/*
 * Queries through SQLQuery and the application-ID service of the stand-in server, and the reply
 * parsing (IWebXMLdata) and servers.xml handling (XmlLib) that they rest on.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IWebClient.Tests
{
    public class QueryTests : StandInTest
    {
        [Fact]
        public void NamedEnvironmentReturnsRows()
        {
            SQLQuery query = new SQLQuery(AppID, "Training");

            Assert.Equal("Training", query.Environment);
            // GetStringValue gives the first value of the first row, here the name with the lowest
            // forest_id.
            Assert.Equal("Cedar Ridge", query.GetStringValue("SELECT name FROM forests ORDER BY forest_id"));
        }

        [Fact]
        public void DefaultEnvironmentReturnsRows()
        {
            // With no environment named, SQLQuery takes the default of the user's servers.xml,
            // which is Local here, as UpToDateUserFileKeepsItsEdits also checks.
            SQLQuery query = new SQLQuery(AppID);

            Assert.Equal("Local", query.Environment);
            Assert.Equal(new ArrayList { "Cedar Ridge", "Pine & Fir Hollow", "Aspen Flats" }, query.GetStringValues("SELECT name FROM forests ORDER BY forest_id"));
            DataTable table = query.GetDataTable("SELECT name, acres FROM forests WHERE state = 'CO'");
            Assert.Equal("name", table.Columns[0].ColumnName);
            Assert.Equal("Aspen Flats", table.Rows[0]["name"]);
            // A NULL column comes back as an empty element, which the table holds as DBNull rather
            // than as an empty string.
            Assert.Equal(DBNull.Value, table.Rows[0]["acres"]);
        }

        [Fact]
        public void EachQueryIsSentOnce()
        {
            SQLQuery query = new SQLQuery(AppID, true);

            Assert.Null(query.GetStringValue("INSERT INTO forests VALUES (4, 'Birch Bend', 'MN', 40)"));
            // One matching row shows that the insert was sent once; a resend after the no-rows
            // answer would have made the count 2. COUNT arrives as the text "1".
            Assert.Equal("1", query.GetStringValue("SELECT COUNT(*) AS n FROM forests WHERE state = 'MN'"));
        }

        [Fact]
        public void UnknownAppIdFailsAtOnceWithoutRetries()
        {
            // With a 3000 ms wait, even one retry would pass the 2500 ms bound below, so the bound
            // shows that the refusal is not retried.
            WriteUserServers(3000);
            SQLQuery query = new SQLQuery("NO-SUCH-APP");
            Stopwatch watch = Stopwatch.StartNew();

            Exception ex = Assert.ThrowsAny<Exception>(() => query.GetDataTable("SELECT name FROM forests"));

            Assert.Contains("Not a valid Application ID", ex.Message);
            Assert.True(watch.ElapsedMilliseconds < 2500, "retried: " + watch.ElapsedMilliseconds + " ms");
        }

        [Fact]
        public void NoRowsGivesNullEmptyListAndEmptyTable()
        {
            SQLQuery query = new SQLQuery(AppID);
            const string sql = "SELECT name FROM forests WHERE state = 'TX'";

            Assert.Null(query.GetStringValue(sql));
            Assert.Empty(query.GetStringValues(sql));
            DataTable table = query.GetDataTable(sql);
            Assert.Empty(table.Rows);
            // The no-rows answer names no columns, so the table has none either.
            Assert.Empty(table.Columns);
        }

        [Fact]
        public void SqlErrorSurfacesAfterRetries()
        {
            WriteUserServers(300);
            SQLQuery query = new SQLQuery(AppID);
            Stopwatch watch = Stopwatch.StartNew();

            // If each call is tried three times, the two calls wait 2 × 2 × 300 = 1200 ms in all,
            // which is the lower bound checked below.
            Exception value = Assert.ThrowsAny<Exception>(() => query.GetStringValue("SELECT name FROM rivers"));
            Exception table = Assert.ThrowsAny<Exception>(() => query.GetDataTable("SELECT name FROM rivers"));

            Assert.StartsWith("Error", value.Message);
            Assert.Contains("no such table", value.Message);
            Assert.StartsWith("Error", table.Message);
            // three tries each, with two waits of 300 ms between them
            Assert.True(watch.ElapsedMilliseconds >= 1200, "not retried: " + watch.ElapsedMilliseconds + " ms");
        }

        [Fact]
        public void ReplyParsesIntoRowsAndColumns()
        {
            IWebXMLdata data = new IWebXMLdata("<?xml version=\"1.0\"?><ROWSET><ROW><A>x & y</A><B/></ROW><ROW><A>2</A><B>b</B></ROW></ROWSET>");

            Assert.Equal(2, data.Count);
            Assert.Equal("x & y", data.FirstValue);
            Assert.Equal(new ArrayList { "A", "B" }, data.ColumnNames());
            // ColumnValues takes a zero-based column index and gives one entry per row; index 1 is
            // B, whose empty element reads as null.
            Assert.Equal(new ArrayList { null, "b" }, data.ColumnValues(1));
            // An index past the last column gives null for every row instead of throwing.
            Assert.Equal(new ArrayList { null, null }, data.ColumnValues(2));
        }

        /// <summary>
        /// The no-rows message becomes a warning worded "no data", with or without the XML
        /// declaration; any other ERROR becomes an error that carries its message, empty when it
        /// has none, and unparsable text becomes a parse error.
        /// </summary>
        [Theory]
        [InlineData("<?xml version=\"1.0\"?><ERROR><MESSAGE>Query returned no rows</MESSAGE></ERROR>", "Warning returned from web service: Query returned no data")]
        [InlineData("<ERROR><MESSAGE>Query returned no rows</MESSAGE></ERROR>", "Warning returned from web service: Query returned no data")]
        [InlineData("<?xml version=\"1.0\"?><ERROR><MESSAGE>table locked</MESSAGE></ERROR>", "Error returned from web service: table locked")]
        [InlineData("<?xml version=\"1.0\"?><ERROR></ERROR>", "Error returned from web service: ")]
        [InlineData("<ROWSET><ROW>", "Error parsing XML from web service: ")]
        public void ErrorRepliesBecomeExceptions(string reply, string messageStart)
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => new IWebXMLdata(reply));

            // Only the start is compared, because a parse error goes on with the parser's own
            // text.
            Assert.StartsWith(messageStart, ex.Message);
        }

        /// <summary>
        /// The "10" case checks that versions compare as numbers: as text "10" sorts before "4.1",
        /// yet it is the newer version.
        /// </summary>
        [Theory]
        [InlineData("4.1")]
        [InlineData("10")]
        public void UpToDateUserFileKeepsItsEdits(string userVersion)
        {
            File.WriteAllText(UserFile, File.ReadAllText(UserFile).Replace("/training/ws/", "/edited/ws/").Replace("version=\"4.1\"", "version=\"" + userVersion + "\""));

            XmlLib xml = new XmlLib();

            // The edited address survives, so a user file at or above version 4.1 is read as the
            // user left it.
            Assert.Equal("http://localhost:" + port + "/edited/ws/", xml.GetAttribute("webservice", "TRAINING"));
            Assert.Equal("Local", xml.DefaultEnv);
            Assert.Equal("http://localhost:" + port + "/eauth/login", xml.GetAttribute("eauth"));
        }

        [Fact]
        public void OutdatedUserFileIsReplacedDespiteStaleInternalCopy()
        {
            // A user file at 4.0 is older than the library's 4.1 and has to be replaced.
            File.WriteAllText(UserFile, File.ReadAllText(UserFile).Replace("version=\"4.1\"", "version=\"4.0\""));
            // The copy beside it is older still, at 3.0, so the replacement must not come from it.
            File.WriteAllText(UserFile + ".xml", File.ReadAllText(UserFile).Replace("version=\"4.0\"", "version=\"3.0\""));

            XmlLib xml = new XmlLib();

            Assert.Equal("4.1", xml.GetInternalVersion());
            // Production as the default shows that the file now holds the library's own content
            // and not the user's or the stale copy's.
            Assert.Equal("Production", xml.DefaultEnv);
            Assert.Equal("https://rootdev.service.example/ws/", xml.GetAttribute("webservice", "development"));
        }

        [Fact]
        public void DefaultEnvSetterSavesTheUserFile()
        {
            // The setter writes the file at once, so a fresh XmlLib and a fresh SQLQuery both read
            // the new default.
            new XmlLib().DefaultEnv = "Training";

            Assert.Equal("Training", new XmlLib().DefaultEnv);
            Assert.Equal("Training", new SQLQuery(AppID).Environment);
        }
    }
}
