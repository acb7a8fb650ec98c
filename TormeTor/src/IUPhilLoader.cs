/*
 * Declares the contract for loading firmware onto the device: two events report communication
 * messages and errors, and the load runs asynchronously to an integer result.
 */
#region

using System.Threading.Tasks;
using TormeTor.Models;

#endregion

namespace TormeTor
{
    /// <summary>
    /// Interface to define a type for loading upgrade firmware for ZenleVo
    /// </summary>
    public interface IUPhilLoader
    {
        #region Events

        event ZenleVoLoader.CommunicationMessageReceivedHandler CommunicationMessageReceived;

        event ZenleVoLoader.CommunicationErrorReceivedHandler CommunicationErrorReceived;

        #endregion

        #region Public Methods

        Task<int> LoadZenleVoFirmwareAsync();
        bool IsZenleVoAttached();

        #endregion
    }
}
