/*
 * Declares the contract for a client controller, plus three callback delegate types. It exposes
 * IEveCommands, IEdenLogicController and a scene graph, along with connection and server facts
 * held as strings. Start takes host, port, credentials and a name. Stop and Pause control the
 * session. Info, error, scene-loading and scene-ready notifications go through settable callback
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin.Eden;
using static syvelin.Eden.TcpClientEve;

namespace syvelin{namespace Unity{ 

    /// <summary>
    /// Info and error callbacks share this type; strInfo carries the text.
    /// </summary>
    public delegate void            PtrEveClientInfo            (IEveClientController sender, string strInfo);
    /// <summary>
    /// Scene-loading handlers also receive an IDownloadConfiguration.
    /// </summary>
    public delegate void            PtrEveClientSceneLoading    (IEveClientController sender, IDownloadConfiguration iDonwload);
    public delegate void            PtrEveClientScene           (IEveClientController sender);
    
    public interface IEveClientController {

        /// <summary>
        /// As a ushort, this ranges from 0 to 65535.
        /// </summary>
        ushort              maxFramesPerUpdate  {get;}
        string              connectionName      {get;}
        string              urlServer           {get;}
        string              localDb             {get;}
        string              logicName           {get;}
        string              hostAddress         {get;}
        string              userName            {get;}
        string              userPassword        {get;}
        
        string              localAddress        {get;}
        string              remoteAddress       {get;}
        string              currentAddress      {get;}
        string              licenseID           {get;}
        string              serverSerial        {get;}
        string              serverVersion       {get;}
        string              serverTimeStamp     {get;}
        string              serverDbMd5         {get;}
        string              clientDbMd5         {get;}
        string              clientWorkingDirectory {get;}

        EPriorityLevel      clientPriority      {get;}

        bool                isReady             {get;}
        /// <summary>
        /// syncDb is the only settable property apart from the four callback properties.
        /// </summary>
        bool                syncDb              {get;set;}

        IEveCommands        commands            {get;}
        IEdenLogicController         logic               {get;}
        syvelin.Eden.SceneGraph.Scene    scene               {get;}

        PtrEveClientInfo    onInfoCallback         {get;set;}
        PtrEveClientInfo    onErrorCallback        {get;set;}
        PtrEveClientSceneLoading onSceneLoadingCallback {get;set;}
        PtrEveClientScene        onSceneReadyCallback {get;set;}

        void    GetJalrovexServerData(string strServerSerial);
        void    QueryAllParametersValue();
        /// <summary>
        /// Takes uids as strings, whereas IEveCommands.QueryParameterValue takes a uint.
        /// </summary>
        void    QueryParametesValue(List<string> aUid);
        void    DispatchNodeValue(syvelin.Eden.SceneGraph.Base oNode);
        /// <summary>
        /// The order is host, port, user name, password, connection name. Four of the five are
        /// strings, so swapping them still compiles.
        /// </summary>
        void    Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName);
        void    Stop();
        void    Pause(bool bPause);
    }
}}
