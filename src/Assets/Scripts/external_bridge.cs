using UnityEngine;
using syvelin;
using syvelin.Eden;

public class external_bridge : MonoBehaviour
{
    private TcpClient m_eveCommand = new TcpClient(TcpClient.EType.Command);
    
    //This is the method for AppleWatch Feedbacks.
    public static void appleWatchFeedback(string jsonData)
    {
    }

    public void appleWatchEvent(string jsonData)
    {
    }

	// Use this for initialization
	void Awake ()
    {
        // The handler is subscribed in Awake so it is in place before Start opens the connection;
        // Unity runs every Awake before any Start.
        m_eveCommand.onCompletedCallback += delegate(ITcpClient sender, object oInfo)
        {
            // Only the Opened state queues the frame and sends feedback. Every other state just
            // logs the info object.
            if (sender.state == TcpClient.EState.Opened)
            {
                /*Intitialize the communication with eden.*/
                Frame frame = new Frame();
                frame.SetAsUChar(1);
                frame.SetFrameScope(EProtocolDataFrameScope.Write);
                frame.SetParameterID(11);
                m_eveCommand.AddFrameToQueue(frame);

                /*send to the applewatch that the parameters are already sent to eden.*/
                appleWatchFeedback("{\"cmd\":\"sent\"}");
            }
            else
            {
                syvelin.Console.WriteLine(oInfo);
            }
        };
    }
	
	void Start ()
    {
        // The port is an int pref cast to ushort, so out-of-range values wrap: 70000 becomes 4464.
        m_eveCommand.Start(PlayerPrefs.GetString("gateway"), (ushort)PlayerPrefs.GetInt("gateway_port"), PlayerPrefs.GetString("user"), PlayerPrefs.GetString("password"), "external_bridge");
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
