/*
 * Runs the back end against the one shared database file. Each test instance starts by emptying
 * results, houses and applicants; the test then writes rows through the BLL or through raw
 * OleHelper SQL and asserts what the reads return. Those reads are checked for order, for Ids
 * renumbered from 1 and for how flags are set. RuleTests reuses a BackEndTests instance for its
 * cleanup and insert helpers. T_Config is never cleared, so tests set the config values they
 * check, and the test that deletes the config row puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using RentaDor.Random.BLL;
using RentaDor.Random.DAL;
using RentaDor.Random.MODEL;
using Xunit;

// Every test works on the one Core/Data/database.mdb in the output folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RentaDor.Random.Tests
{
    /// <summary>
    /// One test a job, through the BLL as a caller uses it.
    /// </summary>
    public class BackEndTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh BLL objects and runs
        /// the constructor's cleanup first.
        /// </summary>
        private readonly ConfigBLL configs = new ConfigBLL();
        private readonly HouseBLL houses = new HouseBLL();
        private readonly PersonBLL persons = new PersonBLL();
        private readonly ResultBLL results = new ResultBLL();

        public BackEndTests()
        {
            // Results go first, then houses, then applicants; T_Config keeps its row and values
            // from earlier tests.
            results.Delete();
            houses.Delete();
            persons.Delete();
        }

        // A pause between inserts, so that each row has its own AddTime.
        internal void AddHouses(params string[] names)
        {
            // Each house gets Area "Area " plus its name, so HousesRead can expect "Area H3" for
            // H3.
            foreach (var name in names)
            {
                Assert.True(houses.Insert(new T_House { House = name, Area = "Area " + name }));
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Applicants get the same pause as houses; Weight, Flag and RndID keep their defaults, so
        /// RndID stays 0 until a transaction sets it.
        /// </summary>
        internal void AddPersons(params string[] cids)
        {
            foreach (var cid in cids)
            {
                Assert.True(persons.Insert(new T_Person { CID = cid, RealName = "Name " + cid, Street = "Street " + cid }));
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Every text field is derived from the cid, so Result("R1") carries House "House R1" and
        /// Area "Area R1" for the later checks.
        /// </summary>
        private static T_Result Result(string cid) =>
            new T_Result { CID = cid, RealName = "Name " + cid, Street = "Street " + cid, House = "House " + cid, Area = "Area " + cid };

        /// <summary>
        /// Joining with commas lets one string such as "H2,H1" assert both content and order.
        /// </summary>
        private static string Names<T>(IEnumerable<T> list, Func<T, string> name) => string.Join(",", list.Select(name));

        [Fact]
        public void SettingsRead()
        {
            // NULL is written straight into the text columns so the test can show that reads turn
            // NULL into "" and not null.
            OleHelper.ExecuteNonQuery(
                "Update T_Config Set MaxNum=@MaxNum,RegKey=Null,Company=Null,ReportName=Null Where ID=1",
                new OleDbParameter("@MaxNum", 7));

            // GetOne and the single row of GetList must agree field for field.
            foreach (var config in new[] { configs.GetOne(), configs.GetList().Single() })
            {
                Assert.Equal(1, config.Id);
                Assert.Equal(7, config.MaxNum);
                Assert.Equal("", config.RegKey);
                Assert.Equal("", config.Company);
                Assert.Equal("", config.ReportName);
            }
        }

        [Fact]
        public void SettingsSaved()
        {
            Assert.True(configs.Update(new T_Config { MaxNum = 10, RegKey = "", Company = "Housing Office", ReportName = "Draw", NeedNum = 4 }));

            var config = configs.GetOne();
            Assert.Equal(10, config.MaxNum);
            // This is read raw because ExecuteScalar gives DBNull for a NULL column, so the check
            // passes only if Update stored an actual "" for RegKey.
            Assert.Equal("", OleHelper.ExecuteScalar("Select RegKey From T_Config Where ID=1"));
            Assert.Equal("Housing Office", config.Company);
            Assert.Equal("Draw", config.ReportName);
            Assert.Equal(4, config.NeedNum);
        }

        [Fact]
        public void DrawCountersSaved()
        {
            // Known values are set first so the test can see that Update(3, 5) leaves MaxNum and
            // Company as they were.
            configs.Update(new T_Config { MaxNum = 9, RegKey = "", Company = "Office", ReportName = "Report", NeedNum = 1 });

            // The first argument is expected in CurrentCount and the second in NeedNum.
            Assert.True(configs.Update(3, 5));

            var config = configs.GetOne();
            Assert.Equal(3, config.CurrentCount);
            Assert.Equal(5, config.NeedNum);
            Assert.Equal(9, config.MaxNum);
            Assert.Equal("Office", config.Company);
        }

        [Fact]
        public void HouseAdded()
        {
            // The one-second margins on both sides allow the stored AddTime to differ slightly
            // from DateTime.Now.
            var before = DateTime.Now.AddSeconds(-1);
            // Flag is passed as true, yet the check below expects false: a new house is expected
            // to be stored as not drawn.
            Assert.True(houses.Insert(new T_House { House = "H1", Area = "50 m2", Flag = true }));

            var house = houses.GetOne("H1");
            Assert.Equal("50 m2", house.Area);
            Assert.False(house.Flag);
            Assert.InRange(house.AddTime, before, DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void HousesMarkedDrawn()
        {
            AddHouses("H1", "H2", "H3");

            Assert.True(houses.Update("H1"));
            // Transaction needs only the House key of each item to mark it drawn, just as
            // Update("H1") does.
            houses.Transaction(new List<T_House> { new T_House { House = "H2" } });

            // The drawn list comes newest AddTime first, so H2, added after H1, leads.
            Assert.Equal("H2,H1", Names(houses.GetListByFlagIsTrue(), h => h.House));
            Assert.False(houses.GetOne("H3").Flag);
        }

        [Fact]
        public void HousesRead()
        {
            AddHouses("H1", "H2", "H3", "H4");
            houses.Update("H2");

            Assert.Equal("Area H3", houses.GetOne("H3").Area);
            var all = houses.GetList();
            Assert.Equal("H1,H2,H3,H4", Names(all, h => h.House));
            // In full lists Ids are positions, 1 to 4, in the returned order.
            Assert.Equal(new[] { 1, 2, 3, 4 }, all.Select(h => h.Id));
            var drawn = houses.GetListByFlagIsTrue();
            Assert.Equal("H2", Names(drawn, h => h.House));
            Assert.Equal(1, drawn[0].Id);
            var free = houses.GetListByFlagIsFalse();
            Assert.Equal("H4,H3,H1", Names(free, h => h.House));
            // The free list runs newest first (H4,H3,H1), and its Ids are renumbered 1 to 3 rather
            // than carrying the stored row numbers.
            Assert.Equal(new[] { 1, 2, 3 }, free.Select(h => h.Id));
        }

        [Fact]
        public void HousesDeleted()
        {
            AddHouses("H1", "H2", "H3");

            // Delete with a key returns the rows removed (1); without a key it removes the rest
            // and returns their count (2).
            Assert.Equal(1, houses.Delete("H1"));
            Assert.Equal("H2,H3", Names(houses.GetList(), h => h.House));
            Assert.Equal(2, houses.Delete());
            Assert.Empty(houses.GetList());
        }

        [Fact]
        public void ApplicantAdded()
        {
            // Flag true and Deleted false are passed, but the checks below expect Flag false and
            // Deleted true; Weight and RndID are expected to be stored as given.
            Assert.True(persons.Insert(new T_Person { CID = "P1", RealName = "Li", Street = "North", Flag = true, Deleted = false, Weight = 2, RndID = 5 }));

            var person = persons.GetOne("P1");
            Assert.Equal("Li", person.RealName);
            Assert.Equal("North", person.Street);
            Assert.False(person.Flag);
            Assert.True(person.Deleted);
            Assert.Equal(2, person.Weight);
            Assert.Equal(5, person.RndID);
        }

        [Fact]
        public void ApplicantMarked()
        {
            AddPersons("P1", "P2");

            // Update sets both Flag and Deleted to true; UpdateDel on P2, which starts with
            // Deleted true from Insert, is expected to leave both false.
            Assert.True(persons.Update("P1"));
            Assert.True(persons.UpdateDel("P2"));

            Assert.True(persons.GetOne("P1").Flag);
            Assert.True(persons.GetOne("P1").Deleted);
            Assert.False(persons.GetOne("P2").Flag);
            Assert.False(persons.GetOne("P2").Deleted);
        }

        [Fact]
        public void ApplicantsDrawnInOrder()
        {
            AddPersons("P1", "P2", "P3");

            // Transaction stores each RndID and sets Flag and Deleted true; TransactionDel on the
            // next line sets Flag true but Deleted false.
            persons.Transaction(new List<T_Person> { new T_Person { CID = "P1", RndID = 2 }, new T_Person { CID = "P2", RndID = 1 } });
            persons.TransactionDel(new List<T_Person> { new T_Person { CID = "P3", RndID = 3 } });

            var list = persons.GetList().ToDictionary(p => p.CID);
            Assert.Equal((true, true, 2), (list["P1"].Flag, list["P1"].Deleted, list["P1"].RndID));
            Assert.Equal((true, true, 1), (list["P2"].Flag, list["P2"].Deleted, list["P2"].RndID));
            Assert.Equal((true, false, 3), (list["P3"].Flag, list["P3"].Deleted, list["P3"].RndID));
        }

        [Fact]
        public void ApplicantsRead()
        {
            AddPersons("P1", "P2", "P3", "P4", "P5");
            persons.Transaction(new List<T_Person>
            {
                new T_Person { CID = "P1", RndID = 3 }, new T_Person { CID = "P2", RndID = 1 }, new T_Person { CID = "P3", RndID = 2 }
            });
            // After these calls: P1 is RndID 3, Flag true, Deleted false; P2 is 1, true, true; P3
            // is 2, true, true; P4 is 0, false, false; P5 is 0, false, true.
            persons.UpdateDel("P1");
            persons.UpdateDel("P4");

            Assert.Equal("Name P5", persons.GetOne("P5").RealName);
            var all = persons.GetList();
            Assert.Equal("P1,P2,P3,P4,P5", Names(all, p => p.CID));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, all.Select(p => p.Id));
            // Only the three drawn by Transaction come back, lowest RndID first; the argument caps
            // the count, so 10 still yields three.
            Assert.Equal("P2,P3", Names(persons.GetList(2), p => p.CID));
            Assert.Equal("P2,P3,P1", Names(persons.GetList(10), p => p.CID));
            var drawn = persons.GetListByFlagIsTrue();
            // Flagged rows come newest AddTime first with Ids 1 to 3.
            Assert.Equal("P3,P2,P1", Names(drawn, p => p.CID));
            Assert.Equal(new[] { 1, 2, 3 }, drawn.Select(p => p.Id));
            Assert.Equal("P5,P4", Names(persons.GetListByFlagIsFalse(), p => p.CID));
            Assert.Equal("P5,P3,P2", Names(persons.GetListByDeletedIsTrue(), p => p.CID));
            Assert.Equal("P4,P1", Names(persons.GetListByDeletedIsFalse(), p => p.CID));
            // Only P4 has both Deleted and Flag false.
            Assert.Equal("P4", Names(persons.GetListByDeletedFlagIsFalse(), p => p.CID));
        }

        [Fact]
        public void ApplicantsDeleted()
        {
            AddPersons("P1", "P2", "P3");

            Assert.Equal(1, persons.Delete("P1"));
            Assert.Equal("P2,P3", Names(persons.GetList(), p => p.CID));
            Assert.Equal(2, persons.Delete());
            Assert.Empty(persons.GetList());
        }

        [Fact]
        public void NextDrawNumber()
        {
            // An empty table gives 0, not 1.
            Assert.Equal(0, persons.GetMaxRndID());

            persons.Insert(new T_Person { CID = "P1", RealName = "A", Street = "B", RndID = 12 });
            persons.Insert(new T_Person { CID = "P2", RealName = "C", Street = "D", RndID = 4 });

            // The largest RndID is 12, so the expected result is 12 + 1 = 13; the smaller 4 has no
            // effect.
            Assert.Equal(13, persons.GetMaxRndID());
        }

        [Fact]
        public void ResultsSaved()
        {
            Assert.True(results.Insert(Result("R1")));
            results.Transaction(new List<T_Result> { Result("R2"), new T_Result { CID = "R3", House = "H3" } });

            var saved = results.GetList().ToDictionary(r => r.CID);
            Assert.Equal(3, saved.Count);
            Assert.Equal(("Name R1", "Street R1", "House R1", "Area R1"),
                (saved["R1"].RealName, saved["R1"].Street, saved["R1"].House, saved["R1"].Area));
            Assert.Equal(("Name R2", "House R2"), (saved["R2"].RealName, saved["R2"].House));
            // R3 was given only CID and House, so its missing text fields are expected back as "".
            Assert.Equal(("", "", "H3", ""), (saved["R3"].RealName, saved["R3"].Street, saved["R3"].House, saved["R3"].Area));
        }

        [Fact]
        public void ResultsRead()
        {
            results.Insert(Result("R1"));
            Thread.Sleep(5);
            // The transaction inserts the results in the order R3, R2, R4.
            results.Transaction(new List<T_Result> { Result("R3"), Result("R2"), Result("R4") });
            // R2, R3 and R4 tie on the newest AddTime.
            OleHelper.ExecuteNonQuery(
                "Update T_Result Set AddTime=(Select MAX(AddTime) From T_Result) Where CID<>@CID",
                new OleDbParameter("@CID", "R1"));

            Assert.Equal("House R1", results.GetOne("R1").House);
            var all = results.GetList();
            // R1 is oldest, so it comes last; the three tied rows come back as R2,R3,R4, not in
            // insert order.
            Assert.Equal("R2,R3,R4,R1", Names(all, r => r.CID));
            Assert.Equal(new[] { 1, 2, 3, 4 }, all.Select(r => r.Id));
            // GetList(2) takes the first two of that order and numbers them 1 and 2.
            var top = results.GetList(2);
            Assert.Equal("R2,R3", Names(top, r => r.CID));
            Assert.Equal(new[] { 1, 2 }, top.Select(r => r.Id));
        }

        [Fact]
        public void ResultsCleared()
        {
            results.Transaction(new List<T_Result> { Result("R1"), Result("R2") });

            Assert.Equal(2, results.Delete());
            Assert.Empty(results.GetList());
        }

        [Fact]
        public void DirectSql()
        {
            AddHouses("H1", "H2");

            var reader = OleHelper.ExecuteReader("Select House, Flag From T_House Where House=@House", new OleDbParameter("@House", "H2"));
            try
            {
                Assert.True(reader.Read());
                Assert.Equal("H2", reader[0]);
                // The Flag column is read as a boxed bool, so it compares equal to false.
                Assert.Equal(false, reader[1]);
                Assert.False(reader.Read());
            }
            finally
            {
                // Closing in finally releases the file even when an assertion fails.
                reader.Close();
            }

            // Closing the reader closes its connection, so a second reader opens no more of the file.
            Func<int> openFiles = () => Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget?.EndsWith("database.mdb") == true);
            // Open descriptors are counted through /proc/self/fd, which exists only on Linux.
            var before = openFiles();
            OleHelper.ExecuteReader("Select House From T_House").Close();
            Assert.Equal(before, openFiles());

            // The statements run as one transaction; afterwards every house is drawn, so the free
            // list is empty.
            OleHelper.ExecuteTransaction(new[] { "Update T_House Set Flag=true", "Delete From T_Result" });
            Assert.Empty(houses.GetListByFlagIsFalse());

            // OpenCon is expected to return a connection that is already open; using disposes it.
            using (var con = OleHelper.OpenCon())
            {
                Assert.Equal(ConnectionState.Open, con.State);
            }
        }
    }

    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Creating BackEndTests runs its constructor, which empties the tables before each test
        /// here, and gives access to its internal insert helpers.
        /// </summary>
        private readonly BackEndTests data = new BackEndTests();

        [Fact]
        public void FailedTransactionStoresNothing()
        {
            data.AddHouses("H1");
            // The second statement fails on a missing table, so the Flag update before it must be
            // rolled back.
            string[] sql = { "Update T_House Set Flag=true", "Delete From T_Missing" };

            Assert.Throws<OleDbException>(() => OleHelper.ExecuteTransaction(sql));
            // The overload with a null parameter argument is expected to behave the same.
            Assert.Throws<OleDbException>(() => OleHelper.ExecuteTransaction(sql, null));

            Assert.False(new HouseBLL().GetOne("H1").Flag);
        }

        [Fact]
        public void FailedReaderThrowsWithItsMessage()
        {
            // Assert.Throws matches the exact type, so a failed reader must surface as a plain
            // Exception whose message names the table.
            var ex = Assert.Throws<Exception>(() => OleHelper.ExecuteReader("Select * From T_Missing"));
            Assert.Contains("T_Missing", ex.Message);
        }

        [Fact]
        public void GetOneOfMissingKeyThrows()
        {
            // A missing key throws IndexOutOfRangeException rather than returning null.
            Assert.Throws<IndexOutOfRangeException>(() => new HouseBLL().GetOne("none"));
            Assert.Throws<IndexOutOfRangeException>(() => new PersonBLL().GetOne("none"));
            Assert.Throws<IndexOutOfRangeException>(() => new ResultBLL().GetOne("none"));
        }

        [Fact]
        public void UpdateOfNoRowIsFalse()
        {
            Assert.False(new HouseBLL().Update("none"));
            Assert.False(new PersonBLL().Update("none"));
            Assert.False(new PersonBLL().UpdateDel("none"));

            // The row is read first so the finally block can restore it with the same values.
            var config = new ConfigBLL().GetOne();
            // With no config row, both Update overloads find nothing to change and are expected to
            // return false.
            OleHelper.ExecuteNonQuery("Delete From T_Config");
            try
            {
                Assert.False(new ConfigBLL().Update(config));
                Assert.False(new ConfigBLL().Update(1, 1));
            }
            finally
            {
                // The row is put back with ID 1 so later tests that read or update it still find
                // it, even when an assertion above fails.
                OleHelper.ExecuteNonQuery(
                    "Insert Into T_Config(ID,MaxNum,RegKey,Company,ReportName,CurrentCount,NeedNum) Values(@ID,@MaxNum,@RegKey,@Company,@ReportName,@CurrentCount,@NeedNum)",
                    new OleDbParameter("@ID", 1), new OleDbParameter("@MaxNum", config.MaxNum), new OleDbParameter("@RegKey", config.RegKey),
                    new OleDbParameter("@Company", config.Company), new OleDbParameter("@ReportName", config.ReportName),
                    new OleDbParameter("@CurrentCount", config.CurrentCount), new OleDbParameter("@NeedNum", config.NeedNum));
            }
        }
    }
}
