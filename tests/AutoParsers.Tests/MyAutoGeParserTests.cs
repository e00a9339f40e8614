/*
 * Checks the parser against saved HTML pages in a stubs folder beside the test binaries, so no
 * network is needed. The pages are passed in as file URLs built from their absolute paths. One
 * test checks most fields of a full listing, and another checks a listing with a VIN row where
 * several values differ. The last test checks that a missing page, or a seller line without a
 * bracketed phone, raises UnknownUrlException.
 */
using AutoParsers.CustomExceptions;
using System;
using System.IO;
using Xunit;

namespace AutoParsers.Tests
{
    public class MyAutoGeParserTests
    {
        private static string StubPath(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "stubs", name);
        }

        private static string StubUrl(string name)
        {
            return new Uri(StubPath(name)).AbsoluteUri;
        }

        [Fact]
        public void ParsesListing()
        {
            ParsedCar car = new MyAutoGeParser().ParseAuto(StubUrl("listing.html"));

            Assert.Equal("12 500 $", car.Price);
            Assert.Equal("განბაჟებული", car.Condition);
            Assert.Equal("Toyota", car.Manufacturer);
            Assert.Equal("Camry", car.Model);
            Assert.Equal("2008", car.Year);
            Assert.Equal(4, car.Cylinders);
            Assert.False(car.IsSteeringRight);
            Assert.Equal("შავი", car.Color);
            Assert.Equal(6, car.Airbags);
            Assert.True(car.BrakeForceSystem);
            Assert.False(car.LeatherInterior);
            Assert.True(car.SunRoof);
            Assert.False(car.Turbo);
            Assert.Equal("გიორგი", car.Owner.FullName);
            Assert.Equal("555123456", car.Owner.Mobile);
            Assert.Equal(new[]
            {
                "http://www.myauto.ge/photos/2013/12345_1.jpg",
                "http://www.myauto.ge/photos/2013/12345_2.jpg",
                "http://www.myauto.ge/photos/2013/12345_3.jpg"
            }, car.Images);
        }

        [Fact]
        public void ParsesListingWithVinRow()
        {
            ParsedCar car = new MyAutoGeParser().ParseAuto(StubUrl("listing-vin.html"));

            Assert.Equal("Legacy", car.Model);
            Assert.True(car.IsSteeringRight);
            // The test expects no cylinder value at all rather than zero, so Cylinders must be a
            // nullable type.
            Assert.Null(car.Cylinders);
            Assert.Equal(0, car.Airbags);
            Assert.True(car.BrakeForceSystem);
            Assert.False(car.ElWindow);
            Assert.True(car.Turbo);
            Assert.Equal("599765432", car.Owner.Mobile);
        }

        [Fact]
        public void FailsWithUnknownUrlException()
        {
            Assert.Throws<UnknownUrlException>(() => new MyAutoGeParser().ParseAuto(StubUrl("missing.html")));

            // A seller line with no phone in brackets fails the parse too.
            string page = Path.Combine(Path.GetTempPath(), "listing-no-phone.html");
            // Copies the good stub to the temp folder with the brackets removed from the phone
            // number, so that one difference is all that separates it from the page that parses.
            File.WriteAllText(page, File.ReadAllText(StubPath("listing.html")).Replace("(555123456)", "555123456"));
            Assert.Throws<UnknownUrlException>(() => new MyAutoGeParser().ParseAuto(new Uri(page).AbsoluteUri));
        }
    }
}
