using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Xunit;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Workers;

namespace Zalviria.Win.Core.Tests
{
    public class CryptoUtilityTests
    {
        [Fact]
        public void TripleDesRoundTripAndWrongKey()
        {
            string cipher = CryptoUtility.Encrypt("<License Edition=\"1\" />", "key-one");

            Assert.NotEqual("<License Edition=\"1\" />", cipher);
            Assert.Equal("<License Edition=\"1\" />", CryptoUtility.Decrypt(cipher, "key-one"));
            Assert.Throws<DecryptionException>(() => CryptoUtility.Decrypt(cipher, "key-two"));
            Assert.Equal(string.Empty, CryptoUtility.Decrypt(string.Empty, "key-one"));
        }

        [Fact]
        public void RijndaelRoundTrip()
        {
            string cipher = CryptoUtility.Encrypt("secret text", "pass", "salt-value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);

            Assert.Equal("secret text", CryptoUtility.Decrypt(cipher, "pass", "salt-value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
        }

        [Fact]
        public void EncodeIsBase64OfUtf8AndBadInputThrows()
        {
            Assert.Equal("w6lh", CryptoUtility.Encode("éa"));
            Assert.Equal("éa", CryptoUtility.Decode("w6lh"));
            Assert.Throws<DecryptionException>(() => CryptoUtility.Decode("not base64!"));
        }
    }

    public class RegexUtilityTests
    {
        [Theory]
        [InlineData("user.name+tag@mail.example.com", true)]
        [InlineData("a@b.co", true)]
        [InlineData("9876543210", false)]
        [InlineData("user@host", false)]
        [InlineData("user@@host.com", false)]
        [InlineData("two words@host.com", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IsValidEmail(string text, bool expected)
        {
            Assert.Equal(expected, RegexUtility.IsValidEmail(text));
        }
    }

    public class WinUtilityTests
    {
        public class Item
        {
            public string Name { get; set; }
            public int Size { get; set; }
        }

        [Fact]
        public void ParseEnumIgnoresCaseAndRejectsUnknownNames()
        {
            Assert.Equal(DayOfWeek.Monday, WinUtility.ParseEnum<DayOfWeek>("monday"));
            Assert.Equal(DayOfWeek.Friday, WinUtility.ParseEnum<DayOfWeek>((object)"FRIDAY"));
            Assert.Throws<ArgumentException>(() => WinUtility.ParseEnum<DayOfWeek>("Someday"));
        }

        [Fact]
        public void SerializeRoundTripAndBadXml()
        {
            string xml = WinUtility.SerializeList(new List<Item> { new Item { Name = "a", Size = 1 }, new Item { Name = "b", Size = 2 } });
            List<Item> items = WinUtility.DeserializeList<Item>(xml);

            Assert.Equal(2, items.Count);
            Assert.Equal("b", items[1].Name);
            Assert.Equal(2, items[1].Size);
            Assert.Throws<DeserializationException>(() => WinUtility.Deserialize<Item>("<Item><Name>"));
        }

        [Fact]
        public void WriteThenReadAFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "data.txt");
            try
            {
                WinUtility.Write(file, "line one");
                Assert.Equal("line one", WinUtility.Read(file));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }
    }

    public class GridViewSortableBindingListTests
    {
        public class Row
        {
            public string Name { get; set; }
            public int? Rank { get; set; }
        }

        [Fact]
        public void SortsByPropertyBothWaysWithNullsFirst()
        {
            var list = new GridViewSortableBindingList<Row>(new List<Row>
            {
                new Row { Name = "b", Rank = 10 }, new Row { Name = "a", Rank = null }, new Row { Name = "c", Rank = 2 }
            });
            PropertyDescriptor rank = TypeDescriptor.GetProperties(typeof(Row))["Rank"];
            IBindingList bindingList = list;

            bindingList.ApplySort(rank, ListSortDirection.Ascending);
            Assert.Equal(new[] { "a", "c", "b" }, new[] { list[0].Name, list[1].Name, list[2].Name });

            bindingList.ApplySort(rank, ListSortDirection.Descending);
            Assert.Equal(new[] { "b", "c", "a" }, new[] { list[0].Name, list[1].Name, list[2].Name });
            Assert.True(bindingList.IsSorted);
        }
    }

    public class TimedBackgroundProcessTests
    {
        private class CountingProcess : TimedBackgroundProcess
        {
            public int Runs;

            protected override void Execute()
            {
                if (!IsBusy) RunWorkerAsync();
            }

            protected override void Cancel()
            {
                if (IsBusy) CancelAsync();
            }

            protected override void OnDoWork(DoWorkEventArgs e)
            {
                Interlocked.Increment(ref Runs);
                Stop();
                e.Result = Runs;
                base.OnDoWork(e);
            }
        }

        [Fact]
        public void TimerTickRunsTheWorkerUntilStopped()
        {
            using (var done = new ManualResetEventSlim())
            using (var process = new CountingProcess())
            {
                object result = null;
                process.RunWorkerCompleted += (s, e) => { result = e.Result; done.Set(); };
                process.Interval = 50;
                process.Start();

                Assert.True(done.Wait(5000));
                Thread.Sleep(300);
                Assert.Equal(1, result);
                Assert.Equal(1, process.Runs);
            }
        }
    }
}
