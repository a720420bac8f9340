/*
 * Read-only description of a TCP client: its TcpClient.EType and EState, credentials, host and
 * port, uid, and both local and remote endpoints. Ports are ushort.
 */
using UnityEngine;

namespace syvelin{namespace Eden{ 
    
    public interface ITcpClient {
        
        TcpClient.EType type        {get;}
        string          user        {get;}
        string          password    {get;}
        string          host        {get;}
        ushort          port        {get;}
        TcpClient.EState state      {get;}
        uint            uid         {get;}

        string          localAddress{get;}
        ushort          localPort   {get;}
        string          remoteAddress  {get;}
        ushort          remotePort  {get;}
    }
}}
