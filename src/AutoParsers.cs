/*
 * Declares the data shapes shared by the listing parsers: an enum of parser kinds, the one-method
 * contract that turns a page URL into a ParsedCar, and plain field containers for a car and its
 * seller.
 */
using System.Collections.Generic;

namespace AutoParsers
{
    public enum Parser
    {
        MYAUTO,
        AUTO,
        MYCAR,
        CAR,
        UNKNOWN
    }

    internal interface IAutoParser
    {
        /// <summary>
        /// Implementations fetch and read the page at url; MyAutoGeParser returns a filled
        /// ParsedCar or throws UnknownUrlException on any failure.
        /// </summary>
        ParsedCar ParseAuto(string url);
    }

    public class Owner
    {
        /// <summary>
        /// MyAutoGeParser fills only FullName and Mobile, both cut from one heading text; Email and
        /// SkypeName stay null.
        /// </summary>
        public string FullName = null;
        public string Mobile = null;
        public string Email = null;
        public string SkypeName = null;
    }

    /// <summary>
    /// One listing as read from its page.
    /// </summary>
    public class ParsedCar
    {
        public string URL = null;
        public string Price = null;
        public string Condition = null;
        public string Manufacturer = null;
        public string Model = null;
        public string Year = null;
        public string Category = null;
        public string FuelType = null;
        public string Engine = null;
        public string Mileage = null;
        /// <summary>
        /// Null when the page cell is not an integer, unlike Airbags, which falls back to 0.
        /// </summary>
        public int? Cylinders = null;
        public string Transmission = null;
        public string Drive = null;
        public string Doors = null;
        public bool IsSteeringRight = false;
        public string Color = null;
        public int Airbags = 0;
        public bool BrakeForceSystem = false;
        public bool ElWindow = false;
        public bool AirConditioning = false;
        public bool ClimateControl = false;
        public bool LeatherInterior = false;
        public bool AluminiumDisks = false;
        public bool GPSNavigation = false;
        public bool CentralLocking = false;
        public bool SunRoof = false;
        public bool Alarm = false;
        public bool BoardComputer = false;
        public bool Hydraulics = false;
        public bool Heated = false;
        public bool Parking = false;
        public bool Turbo = false;
        public Owner Owner = null;
        /// <summary>
        /// Stays null until a parser builds it; MyAutoGeParser sets it to a list that may be empty.
        /// </summary>
        public List<string> Images = null;
    }
}
