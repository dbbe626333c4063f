using MiddleNetWork.Models;
using NetCoreServer;
using System.Net.Sockets;

namespace MiddleNetWork.Controllers
{
    /// <summary>
    /// Adds no members, so all behaviour comes from NormenoControllerBase.
    /// </summary>
    public class NormenoServer : NormenoControllerBase
    {
       
    }
}
