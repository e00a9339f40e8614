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

    /// <summary>
    /// Implemented by the parser for a site. Each implementation takes a listing URL and returns
    /// the filled record.
    /// </summary>
    internal interface IAutoParser
    {
        ParsedCar ParseAuto(string url);
    }

    public class Owner
    {
        public string FullName = null;
        public string Mobile = null;
        public string Email = null;
        public string SkypeName = null;
    }
}
