// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices, which MonoGame lacks. Sign-in and the
// marketplace are services that are not rebuilt here: nobody is signed in, the marketplace sells
// nothing and the game is unpaid (IsTrialMode is true unless a test sets it). The storage-device
// selector has one local device and picks it without any UI.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Pumps the gamer services each frame; here there is nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>
    /// The system guide: trial state, marketplace and storage-device selector.
    /// </summary>
    public static class Guide
    {
        static bool isTrialMode = true;

        /// <summary>
        /// True while the game is unpaid. There is no store here, so it stays true;
        /// only a test may set it false to reach what lies behind the trial gate.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// Opens the marketplace offer; no store exists here, so nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Chooses the one local storage device and calls the callback with the result.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            StorageDeviceResult result = new StorageDeviceResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        /// <summary>
        /// Ends the selection begun by BeginShowStorageDeviceSelector and returns the device.
        /// </summary>
        public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new Storage.StorageDevice();
        }

        class StorageDeviceResult : IAsyncResult
        {
            readonly ManualResetEvent waitHandle = new ManualResetEvent(true);

            public StorageDeviceResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    /// <summary>
    /// A player's profile; only the signed-in list is used.
    /// </summary>
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>
    /// A signed-in player. Nobody signs in here, so none is ever made.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        SignedInGamer()
        {
        }

        public GamerPrivileges Privileges
        {
            get { return new GamerPrivileges(); }
        }
    }

    /// <summary>
    /// The signed-in players by PlayerIndex: null for a player who is not signed in.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    /// <summary>
    /// What a profile may do.
    /// </summary>
    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }
}
