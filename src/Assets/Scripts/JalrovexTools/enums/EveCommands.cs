/*
 * Declares command identifiers and priority levels. EEveCommand values run without gaps from
 * 1010001 to 1010031, directly after EEdenSystemParameters.UserData at 1010000, so the two
 * numbering ranges do not collide. A new command numbered 1010032 keeps the run unbroken.
 * EPriorityLevel puts the named status levels below zero, keeps zero for UnKnown, and numbers the
 * plain levels 1 to 9.
 */
using syvelin.Eden;

namespace syvelin
{
    public enum EEveCommand
    {
        CmdQueryParametersUID = 1010001,
        CmdQueryParameterConfiguration = 1010002,
        CmdSystemReload = 1010003,
        CmdQueryParameterUIConfiguration = 1010004,
        CmdQueryUserUI = 1010005,
        CmdQueryDownloadConfiguration = 1010006,
        CmdQueryDbMd5 = 1010007,
        CmdQueryDbMaxSize = 1010008,
        CmdQueryClientLevel = 1010009,
        CmdQueryFolderDelete = 1010010,
        CmdQueryFolderCreate = 1010011,
        CmdQueryFileDelete = 1010012,
        CmdQueryFileCreate = 1010013,
        CmdQueryFileAppendData = 1010014,
        CmdQueryFileMd5 = 1010015,
        CmdQueryDbChange = 1010016,
        CmdQueryServerSerial = 1010017,
        CmdQueryParameterReady = 1010018,
        CmdQueryClientsCount = 1010019,
        CmdNewClientConnected = 1010020,
        CmdQueryServerTimeStamp = 1010021,
        CmdEdenMessage = 1010022,
        CmdQueryParameterSettings = 1010023,
        CmdQueryExecuteCommandLine = 1010024,
        CmdBroadcastData = 1010025,
        CmdQueryFileSize = 1010026,
        CmdQueryFileData = 1010027,
        CmdQueryServerVersion = 1010028,
        CmdQueryParameterCustomData = 1010029,
        CmdEdenRawBusMessage = 1010030,
        CmdRuntimeChange = 1010031
    }

    /// <summary>
    /// Alert is -3, the lowest value, so a numeric sort puts Alert, Warning and Info ahead of
    /// Level_1. An unset value is Level_UnKnown.
    /// </summary>
    public enum EPriorityLevel
    {
        Level_Alert = -3,
        Level_Warning = -2,
        Level_Info = -1,
        Level_UnKnown = 0,
        Level_1 = 1,
        Level_2 = 2,
        Level_3 = 3,
        Level_4 = 4,
        Level_5 = 5,
        Level_6 = 6,
        Level_7 = 7,
        Level_8 = 8,
        Level_9 = 9,
    }
}
