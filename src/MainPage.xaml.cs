/*
 * Builds a Silverlight page whose data context is a view model holding a fixed list of overfly
 * reasons and a list of stations. The page constructor creates the view model, which fills the
 * reason list first and then builds stations from it, so the reason list must exist before any
 * station lookup. Each Station reacts to its own IsChecked changes by resetting its reason and
 * aircraft and copying the flag into IsEnabled. Change notifications let bound controls refresh.
 * The advisory object shares the view model's station collection instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace SilverlightApplication9
{
  public partial class MainPage : UserControl
  {
    public MainPage()
    {
      InitializeComponent();

     // The view model builds all its data in its constructor, so the station list is already
     // filled when it becomes the data context.
     Model = new OverflyAdvisoryViewModel();
     Model.View = this;
    }
    public OverflyAdvisoryViewModel Model
    {
      // Returns null if the data context holds anything other than this view model, since as
      // yields null on a type mismatch.
      get { return this.DataContext as OverflyAdvisoryViewModel; }


      set { this.DataContext = value; }
    }

  }

  public class OverflyAdvisoryViewModel : INotifyPropertyChanged
  {
    OverflyAdvisoryInfo overflyAdvisory = null;
    ObservableCollection<OverflyAdvisoryInfo> overflyAdvisoryList = null;
    ObservableCollection<Station> stationList = null;
    private MainPage view;
    List<OverflyReasonInfo> reasonList;
    /// <summary>
    /// Kept so stations whose code matches nothing can point at the same placeholder instance that
    /// heads ReasonList.
    /// </summary>
    OverflyReasonInfo defaultOverflyReason;


    public OverflyAdvisoryViewModel()
    {
      ReasonList = new List<OverflyReasonInfo>();
      // StationList must be non-null before GetOverfly adds to it; the change event raised here
      // reaches no one, since nothing has subscribed yet.
      StationList = new ObservableCollection<Station>();
      // Must run before GetOverfly, which looks each station's code up in ReasonList and falls
      // back to defaultOverflyReason.
      GetReasonList();
      GetOverfly();
    }

    void GetReasonList()
    {
      List<OverflyReasonInfo> reasonList = new List<OverflyReasonInfo>();

      // The placeholder keeps a null ReasonCode, which Station uses to find it again when a
      // station is unticked.
      defaultOverflyReason = new OverflyReasonInfo();
      defaultOverflyReason.ReasonName = "Please select a Station!";
      reasonList.Add(defaultOverflyReason);

      // Each code must appear only once, because GetOverfly looks codes up with SingleOrDefault,
      // which throws on more than one match.
      reasonList.Add(new OverflyReasonInfo()
      {
        ReasonCode = "11",
        ReasonName = "11"
      });
      reasonList.Add(new OverflyReasonInfo()
      {
        ReasonCode = "12",
        ReasonName = "12"
      });
      reasonList.Add(new OverflyReasonInfo()
      {
        ReasonCode = "13",
        ReasonName = "13"
      });
      reasonList.Add(new OverflyReasonInfo()
      {
        ReasonCode = "14",
        ReasonName = "14"
      });
      ReasonList = reasonList;
    }

    void GetOverfly()
    {
      // A local seed list, separate from the StationList property; only these entries pass through
      // the reason lookup below.
      List<Station> stationList = new List<Station>();
      stationList.Add(new Station()
      {
          ID = 1, StationName = "China", OverflyReason = new OverflyReasonInfo { ReasonCode = "12"}, ChargeableAircraft = "bjq"
      });
      
      stationList.Add(new Station()
      {ID = 2, StationName = "USA", OverflyReason = new OverflyReasonInfo { ReasonCode = ""}, ChargeableAircraft = ""});
      
      // England goes straight into StationList with no reason or ReasonList, so it stays unticked
      // and disabled; its ID of -1 keeps the final list in ascending order.
      StationList.Add(new Station()
      {
          ID = -1, StationName = "England", ChargeableAircraft = string.Empty
      });
      
      // The query is deferred and runs in the foreach below, building new Station copies in
      // ascending ID order. Each seed's OverflyReason must be non-null, since its ReasonCode is
      // read. China's code "12" matches one entry, so it gets that entry and both flags are true.
      // USA's empty code matches nothing, because the placeholder's code is null, not empty, so
      // its reason is null and both flags are false.
      var ordered = from item in stationList
                    orderby item.ID
                    select new Station()
                    {
                        ID = item.ID,
                        StationName = item.StationName,
                        OverflyReason = ReasonList.SingleOrDefault(x => x.ReasonCode == item.OverflyReason.ReasonCode),
                        ChargeableAircraft = item.ChargeableAircraft,

                        ReasonList = ReasonList,
                        
                        IsChecked = ReasonList.SingleOrDefault(x => x.ReasonCode == item.OverflyReason.ReasonCode) != null,
                        IsEnabled = ReasonList.SingleOrDefault(x => x.ReasonCode == item.OverflyReason.ReasonCode) != null

                    };


      foreach (var item in ordered)
      {
      
        // Since no reset ran for unticked stations, this is where their null reason becomes the
        // shared placeholder.
        if(item.OverflyReason == null)
          item.OverflyReason = defaultOverflyReason;
   
        StationList.Add(item);
      }

      // Appended last with no reason or list, giving the order England, China, USA, France.
      StationList.Add(new Station()
      {
          ID = 10000, StationName = "France", ChargeableAircraft = string.Empty
      });

      // The advisory holds the same collection reference, so additions through either are seen by
      // both.
      OverflyAdvisory = new OverflyAdvisoryInfo()
      {
        StationList = StationList
      };

    }

    public MainPage View
    {
      get { return view; }
      set { view = value; }
    }

    public List<OverflyReasonInfo> ReasonList
    {
      get { return reasonList; }
      set { reasonList = value; }
    }

    public OverflyAdvisoryInfo OverflyAdvisory
    {
      get { return overflyAdvisory; }
      set
      {
        // Reference comparison. OverflyAdvisoryInfo does not override Equals.
        if (overflyAdvisory != value)
        {
          overflyAdvisory = value;
          OnPropertyChanged("OverflyAdvisory");
        }
      }
    }

    public ObservableCollection<Station> StationList
    {
      get { return stationList; }
      set
      {
        // Reference comparison: assigning the same collection again raises nothing.
        if (stationList != value)
        {
          stationList = value;
          OnPropertyChanged("StationList");
        }
      }
    }

    public ObservableCollection<OverflyAdvisoryInfo> OverflyAdvisoryList
    {
      get { return overflyAdvisoryList; }
      set
      {
        if (overflyAdvisoryList != value)
        {
          overflyAdvisoryList = value;
          OnPropertyChanged("OverflyAdvisoryList");
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      // Null while nothing has subscribed, as during the constructor.
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }

  public class OverflyReasonInfo
  {
    string reasonCode;
    string reasonName;

    public string ReasonCode
    {
      get { return reasonCode; }
      set { reasonCode = value; }
    }

    public string ReasonName
    {
      get { return reasonName; }
      set { reasonName = value; }
    }
  }

  /// <summary>
  /// A plain data holder with no change notification, so setting its fields does not by itself
  /// update bound controls.
  /// </summary>
  public class OverflyAdvisoryInfo
  {
    string flightNo;
    string date;
    string orig;
    string dest;
    string estimatedTime;
    string remarks;
    ObservableCollection<Station> stationList;

    public string FlightNO
    {
      get { return flightNo; }
      set { flightNo = value; }
    }

    public string Date
    {
      get { return date; }
      set { date = value; }
    }

    public string ORIG
    {
      get { return orig; }
      set { orig = value; }
    }

    public string DEST
    {
      get { return dest; }
      set { dest = value; }
    }

    public string EstimatedTime
    {
      get { return estimatedTime; }
      set { estimatedTime = value; }
    }

    public string Remarks
    {
      get { return remarks; }
      set { remarks = value; }
    }

    public ObservableCollection<Station> StationList
    {
      get { return stationList; }
      set { stationList = value; }
    }

  }

  public class Station : INotifyPropertyChanged
  {
    bool isChecked;
    string chargeableAircraft;
    bool isEnabled;
    OverflyReasonInfo overflyReason;


    public Station()
    {
      // Subscribing in the constructor means the handler already runs for values set in an object
      // initializer. It also runs before any subscriber added later.
      this.PropertyChanged += ModelPropertyChanged;
    }

    public int ID { get; set; }
    public string StationName { get; set; }
    /// <summary>
    /// A shared list, not a per-station copy; null for stations not built from the seed list.
    /// </summary>
    public List<OverflyReasonInfo> ReasonList { get; set; }

    public OverflyReasonInfo OverflyReason
    {
      get
      {
        return overflyReason;
      }

      set
      {
        // Comparison is by reference, so a different instance with the same code still raises a
        // change.
        if (overflyReason != value)
        {
          overflyReason = value;
          OnPropertyChanged("OverflyReason");
        }
      }
    }

    public string ChargeableAircraft
    {
      get
      {
        return chargeableAircraft;
      }

      set
      {
        // String inequality compares by value, so reassigning equal text raises nothing.
        if (chargeableAircraft != value)
        {
          chargeableAircraft = value;
          OnPropertyChanged("ChargeableAircraft");
        }
      }
    }

    public bool IsEnabled
    {
      get
      {
        return isEnabled;
      }

      set
      {
        if (isEnabled != value)
        {
          isEnabled = value;
          OnPropertyChanged("IsEnabled");
        }
      }
    }

    public bool IsChecked
    {
      get
      {
        return isChecked;
      }

      set
      {
        if (isChecked != value)
        {
          isChecked = value;
          OnPropertyChanged("IsChecked");
        }
      }
    }

    void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "IsChecked":

          // Unticking resets the reason to the list's default entry, the one with a null code (a new
          // such entry where the station has no list), and clears the aircraft.
          // These setters raise their own change events.
          if (!this.IsChecked)
          {
            this.OverflyReason = (this.ReasonList == null ? null : this.ReasonList.FirstOrDefault(x => x.ReasonCode == null))
              ?? new OverflyReasonInfo { ReasonName = "Please select a Station!" };
            this.ChargeableAircraft = "";
          }
          // Runs in both directions: ticking enables the row, and unticking disables it after the
          // reset above. Setting IsEnabled re-enters this handler but matches no case.
          this.IsEnabled = this.IsChecked;
          break;
      }
    }
   #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        // Handlers run synchronously, so the IsChecked reset finishes before this call returns.
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
