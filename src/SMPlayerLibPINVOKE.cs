/*
 * Declares the P/Invoke entry points of the native SMPlayerLib library and the interop state they
 * share. Calling any extern here first runs the static constructor, which registers the string
 * callback with the native side. The CPlayerLib_ externs take the player object's handle as their
 * first argument. The CSharpInterface_ externs, with director_connect, let native code call back
 * into managed overrides. The last group takes no object handle. SWIGPendingException keeps, per
 * thread, an exception that a wrapper rethrows after its native call returns.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native entry points of the SMPlayerLib engine, one for each call the wrappers make.
/// </summary>
class SMPlayerLibPINVOKE {

  /// <summary>
  /// Strings that the engine returns are made by this callback, so the marshaller allocates them
  /// and can free them on any OS. The static constructor registers it before the first native
  /// call, and the field keeps the delegate alive.
  /// </summary>
  public delegate string SWIGStringDelegate(string message);
  /// <summary>
  /// Static field initializers run before the static constructor's body, so the registration below
  /// receives a non-null delegate.
  /// </summary>
  static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(CreateString);

  [DllImport("SMPlayerLib", EntryPoint="SWIGRegisterStringCallback_SMPlayerLib")]
  static extern void SWIGRegisterStringCallback_SMPlayerLib(SWIGStringDelegate stringDelegate);

  /// <summary>
  /// Marshalling the argument already copies the native text into a managed string. Returning that
  /// string makes the marshaller allocate a new native copy for the caller.
  /// </summary>
  static string CreateString(string cString) {
    return cString;
  }

  static SMPlayerLibPINVOKE() {
    // Runs once, before the first use of any static member of this class, so no entry point below
    // is reached before the callback is registered.
    SWIGRegisterStringCallback_SMPlayerLib(stringDelegate);
  }

  /// <summary>
  /// A native exception recorded during a call, rethrown by the wrapper once the call returns.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Each thread has its own slot, so an exception recorded during one thread's native call is
    /// seen only by that thread. The null initializer runs on one thread only, but every other
    /// thread's slot starts at null as well.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;

    public static bool Pending {
      get { return pendingException != null; }
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      // The slot is cleared on read, so one recorded exception is not thrown again after a later
      // call.
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// A HandleRef keeps its managed wrapper reachable until the call returns, so the wrapper's
  /// finalizer cannot run while the native code still uses the pointer.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_delete_CPlayerLib")]
  public static extern void delete_CPlayerLib(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_pGlobalData1_set")]
  public static extern void CPlayerLib_pGlobalData1_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a bare IntPtr because a returned pointer has no managed owner to keep alive.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_pGlobalData1_get")]
  public static extern IntPtr CPlayerLib_pGlobalData1_get(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_pGlobalData2_set")]
  public static extern void CPlayerLib_pGlobalData2_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_pGlobalData2_get")]
  public static extern IntPtr CPlayerLib_pGlobalData2_get(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_testThread")]
  public static extern void CPlayerLib_testThread(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_delUI")]
  public static extern void CPlayerLib_delUI(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setUI")]
  public static extern void CPlayerLib_setUI(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_resetUI")]
  public static extern void CPlayerLib_resetUI(HandleRef jarg1);

  /// <summary>
  /// The tests pass the program folder, a work folder whose settings outlive the engine, and 1280
  /// by 720. After initializeDecoder the video info reports 1280x720.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_initializeDecoder")]
  public static extern void CPlayerLib_initializeDecoder(HandleRef jarg1, string jarg2, string jarg3, int jarg4, int jarg5);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setupColorSpaceGlobal")]
  public static extern void CPlayerLib_setupColorSpaceGlobal(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_firstStartDecoder")]
  public static extern void CPlayerLib_firstStartDecoder(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_restartDecoder")]
  public static extern void CPlayerLib_restartDecoder(HandleRef jarg1, string jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_restartChannel")]
  public static extern void CPlayerLib_restartChannel(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_fillBuffer")]
  public static extern void CPlayerLib_fillBuffer(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_beginFrameUpdate")]
  public static extern void CPlayerLib_beginFrameUpdate(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_endFrameUpdate")]
  public static extern void CPlayerLib_endFrameUpdate(HandleRef jarg1);

  /// <summary>
  /// In the tests, -1 reads 0 once output has been stopped.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getAudioLevel")]
  public static extern int CPlayerLib_getAudioLevel(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setupPublicIP")]
  public static extern void CPlayerLib_setupPublicIP(HandleRef jarg1, string jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setupURL")]
  public static extern void CPlayerLib_setupURL(HandleRef jarg1, string jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setupSessionID")]
  public static extern void CPlayerLib_setupSessionID(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Returns the ID taken from a session link. The surrounding spaces are ignored, and the value of
  /// the link's session parameter comes back.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setupSessionIDStr")]
  public static extern string CPlayerLib_setupSessionIDStr(HandleRef jarg1, string jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_checkHttpRequest")]
  public static extern int CPlayerLib_checkHttpRequest(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getURL")]
  public static extern string CPlayerLib_getURL(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getIp")]
  public static extern string CPlayerLib_getIp(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getIpPort")]
  public static extern string CPlayerLib_getIpPort(HandleRef jarg1);

  /// <summary>
  /// While a channel plays, index 0 begins with "Playing " followed by the channel's name.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getStatusText")]
  public static extern string CPlayerLib_getStatusText(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getAboutText")]
  public static extern string CPlayerLib_getAboutText(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getSetting")]
  public static extern string CPlayerLib_getSetting(HandleRef jarg1, string jarg2, string jarg3, string jarg4, int jarg5);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getSettingStr")]
  public static extern string CPlayerLib_getSettingStr(HandleRef jarg1, string jarg2, string jarg3);

  /// <summary>
  /// The int is the fallback: on a fresh work folder, asking for NETWORK_JITTER with 5 returns 5.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getSettingInt")]
  public static extern int CPlayerLib_getSettingInt(HandleRef jarg1, string jarg2, int jarg3);

  /// <summary>
  /// Values set here are kept in the work folder and read back by a later engine that uses the same
  /// folder.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setSetting")]
  public static extern void CPlayerLib_setSetting(HandleRef jarg1, string jarg2, string jarg3);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setSettingInt")]
  public static extern void CPlayerLib_setSettingInt(HandleRef jarg1, string jarg2, int jarg3);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_UpdateDownMix")]
  public static extern void CPlayerLib_UpdateDownMix(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getChannelCount")]
  public static extern int CPlayerLib_getChannelCount(HandleRef jarg1);

  /// <summary>
  /// The index comes first, then addChannel's values in getChannelNumberStr field order: name,
  /// mode, fields 3 to 10, then colorstd8. Field 1, the selection flag, is not passed and so cannot
  /// be changed here.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_editChannelNumber")]
  public static extern void CPlayerLib_editChannelNumber(HandleRef jarg1, int jarg2, string jarg3, int jarg4, string jarg5, string jarg6, string jarg7, string jarg8, string jarg9, string jarg10, string jarg11, string jarg12, int jarg13);

  /// <summary>
  /// Returns the new channel's string in the getChannelNumberStr format. A new channel has field 1
  /// set to "0", meaning not selected.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_addChannel")]
  public static extern string CPlayerLib_addChannel(HandleRef jarg1, string jarg2, int jarg3, string jarg4, string jarg5, string jarg6, string jarg7, string jarg8, string jarg9, string jarg10, string jarg11, int jarg12);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getChannelNumber")]
  public static extern string CPlayerLib_getChannelNumber(HandleRef jarg1, int jarg2, HandleRef jarg3, string jarg4, HandleRef jarg5, string jarg6, string jarg7, string jarg8, string jarg9, string jarg10, string jarg11, string jarg12, string jarg13, HandleRef jarg14);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_deleteChannelNumber")]
  public static extern void CPlayerLib_deleteChannelNumber(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_duplicateChannelNumber")]
  public static extern void CPlayerLib_duplicateChannelNumber(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_revertChannelChanges")]
  public static extern void CPlayerLib_revertChannelChanges(HandleRef jarg1);

  /// <summary>
  /// Does nothing when an index is past the end: with two channels, swapping 1 and 5 leaves the
  /// order as it was.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_swapChannels")]
  public static extern void CPlayerLib_swapChannels(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Returns the index it selected, or -1 when the index is out of range. On -1 the earlier
  /// selection stays marked. Field 1 is "1" for the selected channel only. In the tests, -2 plays
  /// the session set up through setupSessionIDStr instead of a list channel.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_selectChannelNumberOp")]
  public static extern int CPlayerLib_selectChannelNumberOp(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getMetaText")]
  public static extern int CPlayerLib_getMetaText(HandleRef jarg1, int jarg2, string jarg3, int jarg4);

  /// <summary>
  /// In the tests the buffer is 4095 spaces with 4095 as its size. Index 1 gives a status digit,
  /// "Video", the divider and either the resolution or "no signal". Index 3 gives the channel or
  /// session name.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getMetaText2")]
  public static extern string CPlayerLib_getMetaText2(HandleRef jarg1, int jarg2, string jarg3, int jarg4);

  /// <summary>
  /// Return codes in the tests: 0 when this instance holds the shared role, 1 when the URL went to
  /// the running instance, and 2 on the holder when a URL is waiting. Once the holder is disposed,
  /// the next caller gets 0.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_checkSetShared")]
  public static extern int CPlayerLib_checkSetShared(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Twelve fields joined by Globals.divider; callers split them with StringSplitOptions.None so
  /// empty fields keep their positions.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_getChannelNumberStr")]
  public static extern string CPlayerLib_getChannelNumberStr(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_doSyncChannels")]
  public static extern int CPlayerLib_doSyncChannels(HandleRef jarg1, int jarg2, string jarg3);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setVolume12bit")]
  public static extern void CPlayerLib_setVolume12bit(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setDeviceType")]
  public static extern void CPlayerLib_setDeviceType(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CPlayerLib_setBrightness")]
  public static extern void CPlayerLib_setBrightness(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns the bare pointer to a new native object; the wrapper class turns it into a handle.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_new_CPlayerLib")]
  public static extern IntPtr new_CPlayerLib();

  [DllImport("SMPlayerLib", EntryPoint="CSharp_delete_CSharpInterface")]
  public static extern void delete_CSharpInterface(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winSetupWH")]
  public static extern void CSharpInterface_winSetupWH(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winFrameOut")]
  public static extern void CSharpInterface_winFrameOut(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winFrameOutComplete")]
  public static extern int CSharpInterface_winFrameOutComplete(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winResetView")]
  public static extern void CSharpInterface_winResetView(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winLockFrame")]
  public static extern IntPtr CSharpInterface_winLockFrame(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winUnLockFrame")]
  public static extern int CSharpInterface_winUnLockFrame(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_winMsg")]
  public static extern void CSharpInterface_winMsg(HandleRef jarg1, string jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_new_CSharpInterface")]
  public static extern IntPtr new_CSharpInterface();

  /// <summary>
  /// Passes seven delegates, one for each of the seven CSharpInterface calls declared above, so
  /// that native calls on the object reach the managed overrides. Native code keeps only function
  /// pointers, so the delegates must stay reachable elsewhere for as long as it may call them.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_CSharpInterface_director_connect")]
  public static extern void CSharpInterface_director_connect(HandleRef jarg1, CSharpInterface.SwigDelegateCSharpInterface_0 jarg2, CSharpInterface.SwigDelegateCSharpInterface_1 jarg3, CSharpInterface.SwigDelegateCSharpInterface_2 jarg4, CSharpInterface.SwigDelegateCSharpInterface_3 jarg5, CSharpInterface.SwigDelegateCSharpInterface_4 jarg6, CSharpInterface.SwigDelegateCSharpInterface_5 jarg7, CSharpInterface.SwigDelegateCSharpInterface_6 jarg8);

  /// <summary>
  /// The same seven names as the CSharpInterface_ externs, but with no object handle.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_winSetupWH")]
  public static extern void winSetupWH(int jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winFrameOut")]
  public static extern void winFrameOut();

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winFrameOutComplete")]
  public static extern int winFrameOutComplete();

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winResetView")]
  public static extern void winResetView();

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winLockFrame")]
  public static extern IntPtr winLockFrame(int jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winUnLockFrame")]
  public static extern int winUnLockFrame(HandleRef jarg1, int jarg2);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_winMsg")]
  public static extern void winMsg(string jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_pUI_set")]
  public static extern void pUI_set(HandleRef jarg1);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_pUI_get")]
  public static extern IntPtr pUI_get();

  [DllImport("SMPlayerLib", EntryPoint="CSharp_setupBuffer1")]
  public static extern void setupBuffer1(int jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, int jarg5);

  [DllImport("SMPlayerLib", EntryPoint="CSharp_appendStringItem")]
  public static extern void appendStringItem(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// IntPtr arguments carry no owner, so nothing here keeps the memory they point to alive or at a
  /// fixed address.
  /// </summary>
  [DllImport("SMPlayerLib", EntryPoint="CSharp_setupBuffer2")]
  public static extern void setupBuffer2(int jarg1, IntPtr jarg2, IntPtr jarg3, int jarg4, int jarg5);
}
