using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;
using Brimeto.GNSSDirect;
using Brimeto.GNSSDirect.Activation;
using static Brimeto.GNSSDirect.Augmentation;
using System.Threading;


namespace valreren
{
  /// <summary>
  /// Bridges a Node.js host to a GNSSDirect receiver: it activates the service, owns one engine at
  /// a time and forwards position fixes to a host callback.
  /// </summary>
  public class Adapter
  {
    private GNSSEngine _gnssEngine;
    private Func<object, Task<object>> _gnssCallback;
    private IGNSSDirectServiceActivator _activator;
    private ReceiverConfiguration _gnssConfig;
    // Held while the engine is replaced or released, by a connect and by the pooled cleanup alike.
    private readonly object _engineAccess = new object();

    public async Task<object> getDevices(dynamic input)
    {
      // Each entry holds "name" (the display name) and "value" (the hex Bluetooth address).
      List<Dictionary<String, String>> devices = new List<Dictionary<String, String>>();

      // Find all paired Bluetooth devices
      DeviceInformationCollection bluetoothDevices = await DeviceInformation.FindAllAsync(BluetoothDevice.GetDeviceSelector());
      foreach (DeviceInformation bluetoothDevice in bluetoothDevices)
      {
        // Get information about the Bluetooth device
        BluetoothDevice device = await BluetoothDevice.FromIdAsync(bluetoothDevice.Id);
        // A device that is unavailable or denies access comes back null and is left out.
        if (device == null)
        {
          continue;
        }
        // BluetoothAddress is a 48-bit value held in a ulong, and "X" drops leading zeros. For
        // example, 0x1A2B3C4D5E formats as "1A2B3C4D5E" and is padded below to "001A2B3C4D5E".
        String btAddress = String.Format("{0:X}", device.BluetoothAddress);

        Dictionary<String, String> entry = new Dictionary<String, String>();
        entry.Add("name", bluetoothDevice.Name);
        // Padding to 12 hex digits gives every address the same width, which is the form
        // gnssConnect expects in input.address.
        entry.Add("value", btAddress.PadLeft(12, '0'));
        devices.Add(entry);
      }

      return devices;
    }

    public async Task<object> gnssConnect(dynamic input)
    {
      // Activate GNSSDirect and initialize the engine with correct settings
      ActivateGnss();

      // Get the callback handle from Node.js
      _gnssCallback = (Func<object, Task<object>>)input.update;

      try
      {
        // Connect to the GPS server
        writeToLog("Connecting to " + input.address.ToString());
        Uri location = new Uri("bth://" + input.address.ToString() + "/");
        _gnssEngine.Connect(location);

        // Restore config parameters if stored
        LoadConfig();

        // Report connection to Node.js
        return "GPS connected.";
      }
      catch (Exception e)
      {
        // Terminate when exceptions are raised
        UnsubscribeFromEvents();
        // The engine can be null here when activation did not create one.
        if (_gnssEngine != null)
        {
          _gnssEngine.Dispose();
        }
        _gnssEngine = null;

        // Report connection failure to Node.js
        return "GPS connection failed.";
      }
    }

    public async Task<object> gnssDisconnect(dynamic input)
    {
      writeToLog("Disconnecting...");

      // Disconnect from receiver
      if (_gnssEngine != null)
      {
        // This only asks the receiver to disconnect. The engine itself is released in
        // OnDisconnected.
        _gnssEngine.Disconnect();
      }

      return "GPS disconnected.";
    }

    private void ActivateGnss()
    {
      /*\
       * GNSSDirect Activation
      \*/
      _activator = GNSSDirectServiceActivatorFactory.Create();
      _activator.Activated += OnActivated;
      _activator.ActivationFailed += OnActivationFailed;

      try
      {
        _activator.Activate();
      }
      catch (Exception e)
      {
        OnActivationFailed();
      }
    }

    private void OnActivationFailed()
    {
      // Both handlers are detached so neither activation outcome runs again for this activator.
      // The reference is then dropped because a new activator is created on each connect.
      _activator.Activated -= OnActivated;
      _activator.ActivationFailed -= OnActivationFailed;
      _activator = null;

      writeToLog("Failed to connect to server");
    }

    private void OnActivated(Uri serverLocation)
    {
      _activator.Activated -= OnActivated;
      _activator.ActivationFailed -= OnActivationFailed;
      _activator = null;

      // With no server location, no engine is created and _gnssEngine keeps its previous value.
      if (serverLocation == null)
      {
        return;
      }

      CreateGNSSEngine(serverLocation);
    }

    private void CreateGNSSEngine(Uri serverLocation)
    {
      // Events are subscribed before Initialize so that no notification raised during
      // initialization is missed. An engine left from an earlier connect is released first.
      lock (_engineAccess)
      {
        Dispose();
        _gnssEngine = new GNSSEngine();
        SubscribeToEvents();
      }

      // Pass authorization data to the engine initialization
      AuthorizationInfo authorizationInfo = new AuthorizationInfo(new Guid("{00000000-0000-0000-0000-000000000000}"), "DalneRex GO", "YOUR_GNSSDIRECT_LICENSE_KEY");
      _gnssEngine.Initialize(serverLocation, authorizationInfo);
    }

    public void writeToLog(string message)
    {
      // Write string to a log file
      string line = "[ " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " ] " + message;
      // The log sits beside the executing assembly. Append mode creates the file on first use and
      // otherwise adds to the end.
      FileStream f = new FileStream(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/log.txt", FileMode.Append, FileAccess.Write);
      System.IO.StreamWriter writer = new System.IO.StreamWriter(f);

      // Write out the line
      writer.WriteLine(line);
      writer.Close();
      f.Close();
    }

    /// <summary>
    /// Detaches handlers before disposing the engine, so no engine events arrive once teardown has
    /// started.
    /// </summary>
    public void Dispose()
    {
      // Unsubscribed from all events
      UnsubscribeFromEvents();

      // Dispose the GNSS engine
      if (_gnssEngine != null)
      {
        _gnssEngine.Dispose();
        _gnssEngine = null;
      }

      if (_activator != null)
      {
        _activator = null;
      }
    }

    private void SubscribeToEvents()
    {
      if (_gnssEngine == null)
      {
        return;
      }

      // Connection status events
      _gnssEngine.ServerErrorOccurred += OnServerErrorOccurred;
      _gnssEngine.ConnectFailed += OnConnectFailed;
      _gnssEngine.Connected += OnConnected;
      _gnssEngine.Disconnected += OnDisconnected;

      // Position data events
      _gnssEngine.PositionSolutionReceived += OnPositionSolutionReceived;
    }

    public void UnsubscribeFromEvents()
    {
      if (_gnssEngine == null)
      {
        return;
      }

      // Connection status events
      _gnssEngine.Disconnected -= OnDisconnected;
      _gnssEngine.Connected -= OnConnected;
      _gnssEngine.ConnectFailed -= OnConnectFailed;
      _gnssEngine.ServerErrorOccurred -= OnServerErrorOccurred;

      // Position data events
      _gnssEngine.PositionSolutionReceived -= OnPositionSolutionReceived;
    }

    private void OnPositionSolutionReceived(PositionSolution positionSolution)
    {

      // Position angles arrive in radians. For example, 0.5 rad × (180/π) ≈ 28.648°.
      double LAT = (positionSolution.Position.Latitude * (180 / Math.PI));
      double LON = (positionSolution.Position.Longitude * (180 / Math.PI));

      // If the enum value is not one of the listed cases, the name stays empty. The same holds for
      // source and solution.
      string engine = "";
      switch (positionSolution.Augmentation.Engine)
      {
        case EngineType.None:
          engine = "None";
          break;

        case EngineType.Unknown:
          engine = "Unknown";
          break;

        case EngineType.RTX:
          engine = "RTX";
          break;

        case EngineType.SBAS:
          engine = "SBAS";
          break;

        case EngineType.RTK:
          engine = "RTK";
          break;
      }

      string source = "";
      switch (positionSolution.Augmentation.Source)
      {
        case SourceType.None:
          source = "None";
          break;

        case SourceType.Unknown:
          source = "Unknown";
          break;

        case SourceType.Internet:
          source = "Internet";
          break;

        case SourceType.SBAS:
          source = "SBAS";
          break;

      }

      string solution = "";
      switch (positionSolution.Augmentation.Solution)
      {
        case SolutionType.CodeCorrected:
          solution = "Code";
          break;

        // CarrierFixed and CarrierFloat are both reported to the host as "Carrier".
        case SolutionType.CarrierFloat:
        case SolutionType.CarrierFixed:
          solution = "Carrier";
          break;

        // Uncorrected and Unknown leave solution empty, so the accuracy text ends with a blank name.
        case SolutionType.Uncorrected:
          break;

        case SolutionType.Unknown:
          break;
      }

    string accuracy;
    if (positionSolution.Augmentation.Solution == SolutionType.Uncorrected) {
      accuracy = string.Format("[CEA] H:{0:N3}m V:{1:N3}m {2} {3}", positionSolution.CEA.Horizontal, positionSolution.CEA.Vertical, engine, solution);
    }
    else {
      accuracy = string.Format("[CEA] H:{0:N3}m V:{1:N3}m {2} {3}", positionSolution.CEA.Horizontal, positionSolution.CEA.Vertical, engine, solution);
    }

    writeToLog("Received position: [LAT] " + LAT + " [LON] " + LON + " [ALT] " + positionSolution.Position.Altitude + " " + accuracy);

    // Every fix is pushed to the callback stored by gnssConnect, so gnssConnect must run before
    // any fix arrives.
    var data = new { ENGINE = engine, SOURCE = source, SOLUTION = solution, LAT, LON, ALT = positionSolution.Position.Altitude, randomLockRate = positionSolution.Heading.Locked, randomDegreesData = positionSolution.Satellites.Count, CEAH = positionSolution.CEA.Horizontal, CEAV = positionSolution.CEA.Vertical };
      
      _gnssCallback(data);
    }

    private void OnServerErrorOccurred(ServerError serverError)
    {
      writeToLog(string.Format("Server error: " + serverError.ErrorType.ToString()));
    }

    private void OnConnectFailed(ReceiverConnectFailed failed)
    {
      writeToLog(string.Format("Connect failed, reason: " + failed.Reason.ToString()));
    }

    private void OnConnected(ReceiverDetails receiverDetails)
    {
      writeToLog("Connected");
    }

    /// <summary>
    /// The configuration is captured while the engine still exists. The pooled cleanup then
    /// disposes the engine, and LoadConfig can reapply the saved configuration on the next connect.
    /// </summary>
    private void OnDisconnected(ReceiverDisconnect receiverDisconnect)
    {
      // Save receiver configuration for next connect
      GNSSEngine disconnectedEngine = _gnssEngine;
      _gnssConfig = _gnssEngine.Configuration;

      writeToLog(string.Format("Disconnected, reason: {0}", receiverDisconnect.Reason));

      // Clean up in another thread
      ThreadPool.QueueUserWorkItem(
         delegate
         {
                // Discard the now-obsolete GNSS engine, to release its resources; a new engine can be created when
                // connecting to a GPS, and one that a connect has created meanwhile is left alone.
                lock (_engineAccess)
                {
                if (_gnssEngine == disconnectedEngine)
           {
             // Handlers are detached before disposal so no event reaches a disposed engine.
             UnsubscribeFromEvents();

             _gnssEngine.Dispose();
             // Clearing the field lets gnssConnect and Dispose tell that no live engine remains.
             _gnssEngine = null;
           }
                }
         }
          );
    }

    public void SaveConfig()
    {
      // Save receiver configuration
      _gnssConfig = _gnssEngine.Configuration;
    }

    public void LoadConfig()
    {
      // Load receiver configuration
      if (_gnssConfig != null)
      {
        // A stored configuration exists only after a disconnect or a SaveConfig call. Until then
        // the engine keeps its defaults.
        _gnssEngine.Configuration = _gnssConfig;
      }
    }

  }
}
