/*
 * Declares the client's query and send operations toward the server. Every method returns void, so
 * any reply has to come back by another path. Query methods ask for parameters, files, folders,
 * database and server facts. Send methods push broadcasts, the raw bus toggle and parameter
 * values. A parameter value goes out either as a prepared IFrame or through one of five typed
 * overloads keyed by uid, each with bPhysical defaulting to false.
 */
using UnityEngine;

namespace syvelin {namespace Eden{
    public interface IEveCommands {

        /// <summary>
        /// Queues a frame that is already built, unlike the uid-based calls below.
        /// </summary>
        void AddFrameToQueue                    (IFrame iFrame);
        void QueryParametersUID                 ();
        void QueryParameterValue                (uint uid);
        void QueryParameterConfiguration        (uint uid);
        void QueryParameterSettings             (uint uid);
        void QueryParameterUIConfiguration      (uint uid);
        void QueryUserUI                        (string strUserName="");
        void QuerySendUserUI                    (string strUserName, string strXMLUI);

        void QueryDbMd5                         ();
        void QueryDbMaxSize                     ();
        void QueryClientLevel                   ();
        void QueryFolderCreate                  (string strFolder);
        void QueryFolderDelete                  (string strFolder);
        void QueryFileCreate                    (string strFile);
        void QueryFileDelete                    (string strFile);
        void QueryFileMd5                       (string strFile);
        void QueryDbChange                      (string strMd5ServerFile, string strServerFile);
        void QueryServerSerial                  ();
        void QueryServerVersion                 ();
        void QueryParameterReady                (uint uid);
        void QueryClientsCount                  ();
        void QueryServerTimeStamp               ();
        void QueryExecuteCommandLine            (string strCommand);
        /// <summary>
        /// If blocks are sent back to back at the 524288 default of QueryUploadConfiguration, the
        /// offsets step 0, 524288, 1048576.
        /// </summary>
        void QueryFileAppendData                (string strDestinationFile, string strSourceFile, int offset, int blockSize);
        void QueryDownloadConfiguration         (string strFileDestination, string strMd5Configuration="00000000000000000000000000000000" );
        void QueryUploadConfiguration           (string strFileSource, int blockSize = 524288);
        void QueryEnableRawBusMessage           ();

        /// <summary>
        /// eLevel accepts any EPriorityLevel, including the negative Alert, Warning and Info
        /// levels.
        /// </summary>
        void SendBroadcastMessage               (string strMessage, EPriorityLevel eLevel);
        void SendBroadcastData                  (string strData);
        /// <summary>
        /// Takes an explicit flag, whereas QueryEnableRawBusMessage takes no argument.
        /// </summary>
        void SendEnableRawBusMessage            (bool bEnable);

        /// <summary>
        /// Sends a whole frame; the typed overloads below take a uid and a bare value instead.
        /// </summary>
        void SendParameterValueAsFrame          (syvelin.Eden.IFrame iFrame);
        void SendParameterValueAsByte           (uint uid, byte val      , bool bPhysical=false);
        void SendParameterValueAsFloat          (uint uid, float val     , bool bPhysical=false);
        void SendParameterValueAsUint           (uint uid, uint val      , bool bPhysical=false);
        void SendParameterValueAsString         (uint uid, string val    , bool bPhysical=false);
        void SendParameterValueAsArray          (uint uid, byte[] val    , bool bPhysical=false);

    }
}}
