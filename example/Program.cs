using System;
using SilverlightApplication9;

// Does the Silverlight plug-in's part: creates the application, starts it and prints the page's stations.
App app = new App();
app.Start();
MainPage page = (MainPage)app.RootVisual;
foreach (Station station in page.Model.StationList)
{
  string reason = station.OverflyReason == null ? "" : station.OverflyReason.ReasonName;
  Console.WriteLine(station.StationName + " | ticked: " + station.IsChecked + " | reason: " + reason + " | aircraft: " + station.ChargeableAircraft);
}
