/*
 * Checks CryptoUtility's Triple DES and Rijndael round trips, its Base64 encoding, and
 * WinUtility's enum parsing and XML list serialization. Bad input in each case must surface as the
 * library's own exception types.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Win.Core.Tests
{
    public class CryptoUtilityTests
    {
        [Fact]
        public void TripleDesRoundTripAndWrongKey()
        {
            string cipher = CryptoUtility.Encrypt("<License Edition=\"1\" />", "key-one");

            // The cipher text must differ from the input, so Encrypt really transformed it.
            Assert.NotEqual("<License Edition=\"1\" />", cipher);
            Assert.Equal("<License Edition=\"1\" />", CryptoUtility.Decrypt(cipher, "key-one"));
            // A wrong key must raise DecryptionException rather than return garbage text.
            Assert.Throws<DecryptionException>(() => CryptoUtility.Decrypt(cipher, "key-two"));
            // Empty input decrypts to empty text instead of throwing.
            Assert.Equal(string.Empty, CryptoUtility.Decrypt(string.Empty, "key-one"));
        }

        [Fact]
        public void RijndaelRoundTrip()
        {
            string cipher = CryptoUtility.Encrypt("secret text", "pass", "salt-value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);

            // Decrypt needs exactly the same seven arguments that Encrypt got, or the round trip
            // fails.
            Assert.Equal("secret text", CryptoUtility.Decrypt(cipher, "pass", "salt-value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
        }

        [Fact]
        public void EncodeIsBase64OfUtf8AndBadInputThrows()
        {
            // The accented letter takes two UTF-8 bytes, so the two-character text becomes three
            // bytes and four Base64 characters.
            Assert.Equal("w6lh", CryptoUtility.Encode("éa"));
            Assert.Equal("éa", CryptoUtility.Decode("w6lh"));
            // The exclamation mark and spaces are not Base64 characters, so decoding fails and
            // must surface as DecryptionException.
            Assert.Throws<DecryptionException>(() => CryptoUtility.Decode("not base64!"));
        }
    }

    public class WinUtilityTests
    {
        /// <summary>
        /// Public with public settable properties, so the XML round trip can write and read both
        /// values.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public int Size { get; set; }
        }

        [Fact]
        public void ParseEnumIgnoresCaseAndRejectsUnknownNames()
        {
            Assert.Equal(DayOfWeek.Monday, WinUtility.ParseEnum<DayOfWeek>("monday"));
            // The object overload must match names case-insensitively like the string one.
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
            // Truncated XML must be wrapped in DeserializationException.
            Assert.Throws<DeserializationException>(() => WinUtility.Deserialize<Item>("<Item><Name>"));
        }
    }
}
