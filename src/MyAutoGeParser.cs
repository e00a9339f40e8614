/*
 * Reads one car listing page into a ParsedCar. ParseAuto downloads the HTML with WebClient, loads
 * it into HtmlAgilityPack, and takes each value from fixed XPath locations: the price, the
 * condition, the manufacturer cell, an ordered run of det_val cells mapped to fields by position,
 * the seller heading and the photo block. The position mapping depends on the page layout, and it
 * shifts the feature cells by one when the page text carries the VIN label. Any exception along
 * the way, including a missing node, is replaced by UnknownUrlException.
 */
using AutoParsers.CustomExceptions;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace AutoParsers
{
    /// <summary>
    /// Holds no state, and each ParseAuto call creates its own WebClient and document, so calls
    /// share no data.
    /// </summary>
    public class MyAutoGeParser : IAutoParser
    {
        public ParsedCar ParseAuto(string url)
        {
            try
            {
                ParsedCar parsedCar = new ParsedCar();
                using (WebClient webClient = new WebClient())
                {
                    // UTF-8 decoding is needed so that the Georgian label and the steering text on
                    // the page can match the literals compared below.
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add(HttpRequestHeader.UserAgent, "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/28.0.1468.0 Safari/537.36");

                    HtmlDocument doc = new HtmlDocument();
                    // The page is downloaded synchronously, and a network error throws here and
                    // surfaces as UnknownUrlException.
                    doc.LoadHtml(webClient.DownloadString(url));

                    parsedCar.URL = url;

                    // SelectSingleNode returns null when nothing matches, so a page without this
                    // red font element throws NullReferenceException here, which the catch turns
                    // into UnknownUrlException.
                    parsedCar.Price = doc.DocumentNode.SelectSingleNode("//font[@color='#FF0000']").InnerText.Trim();

                    string upperLeftSided = doc.DocumentNode.SelectSingleNode("//td[@align='left' and @colspan='2']").InnerText.Trim();
                    // Drops the last six characters of the trimmed text and keeps the rest, so a
                    // 10-character text leaves its first 4. Text shorter than six characters makes
                    // Substring throw.
                    parsedCar.Condition = upperLeftSided.Substring(0, upperLeftSided.Length - 6);

                    // The document order of the det_val cells decides which field each one fills
                    // in the loop below. If no such cell exists, the collection is null and the
                    // Count access throws.
                    HtmlNodeCollection detValNodes = doc.DocumentNode.SelectNodes("//td[@class='det_val']");

                    // The manufacturer sits in its own det_val_first cell, which is why det_val
                    // index 0 is the model.
                    parsedCar.Manufacturer = doc.DocumentNode.SelectSingleNode("//td[@class='det_val_first']").InnerText.Trim();

                    // Searches the text of the whole document. When the VIN label is present, one
                    // extra det_val cell sits before the feature cells, so cases 13 to 27 read one
                    // position further on.
                    bool vinCodeAfterClearance = doc.DocumentNode.InnerText.Contains("VIN კოდი:");
                    int index = 0;
                    // Indexes past 27 match no case and are skipped. A page with fewer cells
                    // leaves the later fields at their defaults.
                    for (; index < detValNodes.Count; ++index)
                    {
                        switch (index)
                        {
                            case 0:
                                parsedCar.Model = detValNodes[index].InnerText.Trim();
                                break;
                            case 1:
                                parsedCar.Year = detValNodes[index].InnerText.Trim();
                                break;
                            case 2:
                                parsedCar.Category = detValNodes[index].InnerText.Trim();
                                break;
                            case 3:
                                parsedCar.FuelType = detValNodes[index].InnerText.Trim();
                                break;
                            case 4:
                                parsedCar.Engine = detValNodes[index].InnerText.Trim();
                                break;
                            case 5:
                                parsedCar.Mileage = detValNodes[index].InnerText.Trim();
                                break;
                            case 6:
                                // A non-numeric cylinder cell yields null, which keeps it distinct
                                // from a parsed 0.
                                int cylinders = 0;
                                if (int.TryParse(detValNodes[index].InnerText.Trim(), out cylinders))
                                {
                                    parsedCar.Cylinders = cylinders;
                                }
                                else
                                {
                                    parsedCar.Cylinders = null;
                                }
                                break;
                            case 7:
                                parsedCar.Transmission = detValNodes[index].InnerText.Trim();
                                break;
                            case 8:
                                parsedCar.Drive = detValNodes[index].InnerText.Trim();
                                break;
                            case 9:
                                parsedCar.Doors = detValNodes[index].InnerText.Trim();
                                break;
                            case 10:
                                // True only when the trimmed text equals this exact word; any
                                // other text, including empty text, gives false.
                                parsedCar.IsSteeringRight = detValNodes[index].InnerText.Trim() == "მარჯვნივ";
                                break;
                            case 11:
                                parsedCar.Color = detValNodes[index].InnerText.Trim();
                                break;
                            case 12:
                                // Unlike cylinders, an unparsable value falls back to 0 here.
                                int airbags = 0;
                                if (int.TryParse(detValNodes[index].InnerText.Trim(), out airbags))
                                {
                                    parsedCar.Airbags = airbags;
                                }
                                else
                                {
                                    parsedCar.Airbags = 0;
                                }
                                break;
                            case 13:
                                // Feature cells are read from InnerHtml rather than text, and they
                                // count as present when the markup contains "plus". With the VIN
                                // label present, index 13 reads node 14.
                                parsedCar.BrakeForceSystem = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 14:
                                parsedCar.ElWindow = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 15:
                                parsedCar.AirConditioning = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 16:
                                parsedCar.ClimateControl = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 17:
                                parsedCar.LeatherInterior = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 18:
                                parsedCar.AluminiumDisks = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 19:
                                parsedCar.GPSNavigation = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 20:
                                parsedCar.CentralLocking = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 21:
                                parsedCar.SunRoof = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 22:
                                parsedCar.Alarm = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 23:
                                parsedCar.BoardComputer = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 24:
                                parsedCar.Hydraulics = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 25:
                                parsedCar.Heated = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 26:
                                parsedCar.Parking = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                            case 27:
                                parsedCar.Turbo = detValNodes[index + (vinCodeAfterClearance ? 1 : 0)].InnerHtml.Contains("plus");
                                break;
                        }
                    }

                    // The seller's name and phone share one bold element, matched by its exact
                    // inline style string. Any difference in that string makes the lookup null and
                    // the call throws.
                    string fullNameAndMobile = doc.DocumentNode.SelectSingleNode("//b[@style='font-size: 20px;color: #E25A00;margin-left: 10px;']").InnerText.Trim();
                    int splitIndex = fullNameAndMobile.IndexOf('(');
                    // For "Name (555)" splitIndex is 5. FullName is "Name", and Mobile is "555",
                    // the number between the brackets. Without a '(' the index is -1 and
                    // Substring throws.
                    parsedCar.Owner = new Owner
                    {
                        FullName = fullNameAndMobile.Substring(0, splitIndex - 1),
                        Mobile = fullNameAndMobile.Substring(splitIndex + 1, fullNameAndMobile.Length - splitIndex - 2)
                    };

                    parsedCar.Images = new List<string>();
                    // The markup of the clickable photo div holds the image path that the links
                    // below are built from.
                    string div = doc.DocumentNode.SelectSingleNode("//div[@onclick='nextPic();']").OuterHtml;
                    int start = div.IndexOf("photos");
                    // end points one character before the last ".jpg", so the single character
                    // before the extension is cut off and later replaced by a number. For markup
                    // with "photos/ab/3.jpg", link becomes the base plus "photos/ab/". Without
                    // "photos", start is -1 and Substring throws.
                    int end = div.LastIndexOf(".jpg") - 1;
                    string link = "http://www.myauto.ge/" + div.Substring(start, end - start);
                    // Counts the table rows in photosDiv. The loop reuses index and starts at 1,
                    // so 4 rows produce images 1, 2 and 3, and one row or none leaves the list
                    // empty.
                    int fileCount = doc.DocumentNode.SelectNodes("//div[@id='photosDiv']/table/tr").Count;
                    for (index = 1; index < fileCount; ++index)
                    {
                        parsedCar.Images.Add(String.Format("{0}{1}.jpg", link, index));
                    }
                }
                return parsedCar;
            }
            catch (Exception)
            {
                // The original exception is discarded, so callers see the same UnknownUrlException
                // for a network failure, a missing node or a failed Substring.
                throw new UnknownUrlException();
            }
        }
    }
}
