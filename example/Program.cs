/*
 * Runs the parser over each command-line URL in turn and prints what it extracts. A URL the parser
 * rejects with UnknownUrlException is reported and skipped, so one bad URL does not stop the rest.
 * Public fields of ParsedCar are listed by reflection, except Owner and Images, which are printed
 * separately as owner details and one line per image.
 */
using AutoParsers;
using AutoParsers.CustomExceptions;
using System;
using System.Reflection;

namespace Example
{
    /// <summary>
    /// Parses each listing URL given on the command line and prints its record field by field.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            foreach (string url in args)
            {
                ParsedCar parsedCar;
                try
                {
                    parsedCar = new MyAutoGeParser().ParseAuto(url);
                }
                catch (UnknownUrlException)
                {
                    Console.WriteLine("Could not parse {0}", url);
                    Console.WriteLine();
                    continue;
                }

                foreach (FieldInfo field in typeof(ParsedCar).GetFields())
                {
                    if (field.Name != "Owner" && field.Name != "Images")
                    {
                        // A null field value prints as (none) instead of an empty gap after the
                        // colon.
                        Console.WriteLine("{0}: {1}", field.Name, field.GetValue(parsedCar) ?? "(none)");
                    }
                }
                Console.WriteLine("Owner.FullName: {0}", parsedCar.Owner.FullName);
                Console.WriteLine("Owner.Mobile: {0}", parsedCar.Owner.Mobile);
                foreach (string image in parsedCar.Images)
                {
                    Console.WriteLine("Image: {0}", image);
                }
                // A blank line separates the output of each listing.
                Console.WriteLine();
            }
        }
    }
}
