/*
 * Starts the application the way the program does, with App.Start raising Startup so the page gets
 * built. It then checks three things: the view model's seeded stations and reasons; how ticking
 * and unticking a station changes its reason, aircraft, enabled state and raised notifications;
 * and that every binding path in the page's embedded XAML names a real property.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SilverlightApplication9;
using Xunit;

public class MainPageTests
{
  // Starts as the program does: the plug-in creates App and starts it.
  static OverflyAdvisoryViewModel Start()
  {
    App app = new App();
    app.Start();
    // The cast works because App's Startup handler sets RootVisual to a new MainPage, so Start
    // must run first or RootVisual stays null.
    return ((MainPage)app.RootVisual).Model;
  }

  [Fact]
  public void StartShowsTheStations()
  {
    OverflyAdvisoryViewModel model = Start();

    Assert.Equal(new[] { "England", "China", "USA", "France" }, model.StationList.Select(s => s.StationName));
    Station china = model.StationList[1];
    Assert.Same(model.ReasonList.Single(r => r.ReasonCode == "12"), china.OverflyReason);
    Assert.True(china.IsChecked);
    Assert.True(china.IsEnabled);
    Assert.Equal("bjq", china.ChargeableAircraft);
    Station usa = model.StationList[2];
    Assert.Same(model.ReasonList[0], usa.OverflyReason);
    Assert.Equal("Please select a Station!", usa.OverflyReason.ReasonName);
    Assert.False(usa.IsChecked);
    Assert.False(usa.IsEnabled);
    Assert.Null(model.StationList[0].OverflyReason);
    Assert.Null(model.StationList[3].OverflyReason);
    Assert.Same(model.StationList, model.OverflyAdvisory.StationList);
  }

  [Fact]
  public void TickingAndUntickingApplyTheRules()
  {
    OverflyAdvisoryViewModel model = Start();
    Station china = model.StationList[1];
    List<string> raised = new List<string>();
    // Records each raised property name so the asserts below check the notifications, not just the
    // new values.
    china.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

    china.IsChecked = false;

    Assert.Null(china.OverflyReason.ReasonCode);
    Assert.Equal("Please select a Station!", china.OverflyReason.ReasonName);
    Assert.Equal("", china.ChargeableAircraft);
    Assert.False(china.IsEnabled);
    Assert.Contains("OverflyReason", raised);
    Assert.Contains("ChargeableAircraft", raised);
    Assert.Contains("IsEnabled", raised);

    Station usa = model.StationList[2];
    OverflyReasonInfo reason = usa.OverflyReason;
    // Ticking USA keeps its existing reason object, so the same reference is asserted afterwards.
    usa.IsChecked = true;
    Assert.True(usa.IsEnabled);
    Assert.Same(reason, usa.OverflyReason);

    Station france = model.StationList[3];
    // France starts with no reason, and unticking leaves it null instead of giving it the
    // placeholder reason.
    france.IsChecked = false;
    Assert.Null(france.OverflyReason);
  }

  // A misspelt binding path leaves a column silently empty.
  [Fact]
  public void GridBindingsNameRealProperties()
  {
    XElement page = XElement.Load(typeof(MainPage).Assembly.GetManifestResourceStream("MainPage.xaml"));
    XAttribute itemsSource = page.Descendants().Single(e => e.Name.LocalName == "DataGrid").Attribute("ItemsSource");
    Assert.NotNull(typeof(OverflyAdvisoryViewModel).GetProperty(BindingPath(itemsSource)));
    // Any attribute whose value starts with {Binding, other than the grid's ItemsSource, is
    // treated as a cell binding on Station.
    IEnumerable<XAttribute> cells = page.Descendants().Attributes().Where(a => a != itemsSource && a.Value.StartsWith("{Binding"));
    Assert.NotEmpty(cells);
    foreach (XAttribute cell in cells)
    {
      Assert.True(typeof(Station).GetProperty(BindingPath(cell)) != null, cell.ToString());
    }
  }

  static string BindingPath(XAttribute binding)
  {
    // For "{Binding StationName, Mode=TwoWay}", dropping "{Binding" and splitting at the first
    // comma or brace leaves " StationName", which trims to "StationName".
    return binding.Value.Substring("{Binding".Length).Split(',', '}')[0].Trim();
  }
}
