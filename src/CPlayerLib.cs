/*
 * Exposes a native player object to C# through a handle: each public member passes `swigCPtr`
 * first to a matching static entry point on SMPlayerLibPINVOKE and returns that call's result
 * unchanged. The public constructor creates a native object and owns it. The internal constructor
 * wraps an existing pointer and is told whether it owns it. Dispose, called directly or from the
 * finalizer, deletes the native object only when owned, then zeroes the handle. Pointer-typed
 * values cross the boundary as wrappers: a null wrapper becomes a zero pointer, and a zero pointer
 * becomes null.
 */
using System;
using System.Runtime.InteropServices;

public class CPlayerLib : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for as long as a native call using the handle is
  /// running, so the finalizer cannot release the native object in the middle of a call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, Dispose only zeroes the handle and leaves the native object alone; Dispose clears
  /// the flag before deleting so a second delete cannot happen.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer; passing cMemoryOwn false means this wrapper will never
  /// delete it.
  /// </summary>
  internal CPlayerLib(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps a null wrapper to a zero handle so the native side receives a null pointer instead of a
  /// NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef getCPtr(CPlayerLib obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The disposing flag is not inspected in Dispose(bool), so the finalizer releases the native
  /// object exactly as an explicit Dispose would.
  /// </summary>
  ~CPlayerLib() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // After an explicit Dispose the handle is already zero, so skipping finalization only avoids a
    // redundant pass.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes an explicit Dispose against a concurrent finalizer or a second Dispose
    // on another thread.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SMPlayerLibPINVOKE.delete_CPlayerLib(swigCPtr);
        }
        // A zero handle makes every later Dispose a no-op; member calls after that pass a zero
        // handle to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SWIGTYPE_p_int pGlobalData1 {
    set
    {
      // A null value is written to the native side as a zero pointer.
      SMPlayerLibPINVOKE.CPlayerLib_pGlobalData1_set(swigCPtr, SWIGTYPE_p_int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = SMPlayerLibPINVOKE.CPlayerLib_pGlobalData1_get(swigCPtr);
      // The returned wrapper does not own the memory (false), so disposing it frees nothing; a
      // zero pointer comes back as null rather than as an empty wrapper.
      SWIGTYPE_p_int ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
      return ret;
    } 
  }

  public SWIGTYPE_p_int pGlobalData2 {
    set
    {
      SMPlayerLibPINVOKE.CPlayerLib_pGlobalData2_set(swigCPtr, SWIGTYPE_p_int.getCPtr(value));
    } 
    get {
      IntPtr cPtr = SMPlayerLibPINVOKE.CPlayerLib_pGlobalData2_get(swigCPtr);
      // Same convention as pGlobalData1: null for zero, and a non-owning wrapper otherwise.
      SWIGTYPE_p_int ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
      return ret;
    } 
  }

   public void testThread() {
    SMPlayerLibPINVOKE.CPlayerLib_testThread(swigCPtr);
  }

  public void delUI() {
    SMPlayerLibPINVOKE.CPlayerLib_delUI(swigCPtr);
  }

  /// <summary>
  /// Only the native handle of _ui is passed, and null becomes a zero pointer; this class stores no
  /// reference to the managed _ui object.
  /// </summary>
  public void setUI(CSharpInterface _ui) {
    SMPlayerLibPINVOKE.CPlayerLib_setUI(swigCPtr, CSharpInterface.getCPtr(_ui));
  }

  public void resetUI() {
    SMPlayerLibPINVOKE.CPlayerLib_resetUI(swigCPtr);
  }

  /// <summary>
  /// Both strings and the two ints are passed through unchanged; nothing is checked here.
  /// </summary>
  public void initializeDecoder(string orig, string work, int w, int h) {
    SMPlayerLibPINVOKE.CPlayerLib_initializeDecoder(swigCPtr, orig, work, w, h);
  }

  public void setupColorSpaceGlobal(int ColorSpace) {
    SMPlayerLibPINVOKE.CPlayerLib_setupColorSpaceGlobal(swigCPtr, ColorSpace);
  }

  public void firstStartDecoder() {
    SMPlayerLibPINVOKE.CPlayerLib_firstStartDecoder(swigCPtr);
  }

  public void restartDecoder(string params_) {
    SMPlayerLibPINVOKE.CPlayerLib_restartDecoder(swigCPtr, params_);
  }

  public void restartChannel() {
    SMPlayerLibPINVOKE.CPlayerLib_restartChannel(swigCPtr);
  }

  public void fillBuffer(int c) {
    SMPlayerLibPINVOKE.CPlayerLib_fillBuffer(swigCPtr, c);
  }

  public void beginFrameUpdate() {
    SMPlayerLibPINVOKE.CPlayerLib_beginFrameUpdate(swigCPtr);
  }

  public void endFrameUpdate() {
    SMPlayerLibPINVOKE.CPlayerLib_endFrameUpdate(swigCPtr);
  }

  public int getAudioLevel(int ch) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_getAudioLevel(swigCPtr, ch);
    return ret;
  }

  public void setupPublicIP(string s) {
    SMPlayerLibPINVOKE.CPlayerLib_setupPublicIP(swigCPtr, s);
  }

  public void setupURL(string url) {
    SMPlayerLibPINVOKE.CPlayerLib_setupURL(swigCPtr, url);
  }

  public void setupSessionID(string sid) {
    SMPlayerLibPINVOKE.CPlayerLib_setupSessionID(swigCPtr, sid);
  }

  public string setupSessionIDStr(string sid) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_setupSessionIDStr(swigCPtr, sid);
    return ret;
  }

  public int checkHttpRequest() {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_checkHttpRequest(swigCPtr);
    return ret;
  }

  public string getURL() {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getURL(swigCPtr);
    return ret;
  }

  public string getIp() {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getIp(swigCPtr);
    return ret;
  }

  public string getIpPort() {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getIpPort(swigCPtr);
    return ret;
  }

  public string getStatusText(int JustColor) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getStatusText(swigCPtr, JustColor);
    return ret;
  }

  public string getAboutText() {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getAboutText(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The outcome is read from the return value; val and valsize are passed to native code along
  /// with the lookup key and default.
  /// </summary>
  public string getSetting(string what, string def, string val, int valsize) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getSetting(swigCPtr, what, def, val, valsize);
    return ret;
  }

  public string getSettingStr(string what, string def) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getSettingStr(swigCPtr, what, def);
    return ret;
  }

  public int getSettingInt(string what, int def) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_getSettingInt(swigCPtr, what, def);
    return ret;
  }

  public void setSetting(string what, string val) {
    SMPlayerLibPINVOKE.CPlayerLib_setSetting(swigCPtr, what, val);
  }

  public void setSettingInt(string what, int val) {
    SMPlayerLibPINVOKE.CPlayerLib_setSettingInt(swigCPtr, what, val);
  }

  public void UpdateDownMix() {
    SMPlayerLibPINVOKE.CPlayerLib_UpdateDownMix(swigCPtr);
  }

  public int getChannelCount() {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_getChannelCount(swigCPtr);
    return ret;
  }

  public void editChannelNumber(int no, string s0, int mode, string s1, string s2, string s23, string s3, string s4, string s5, string s6, string s7, int colorstd8) {
    SMPlayerLibPINVOKE.CPlayerLib_editChannelNumber(swigCPtr, no, s0, mode, s1, s2, s23, s3, s4, s5, s6, s7, colorstd8);
  }

  public string addChannel(string s0, int mode, string s1, string s2, string s23, string s3, string s4, string s5, string s6, string s7, int colorstd8) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_addChannel(swigCPtr, s0, mode, s1, s2, s23, s3, s4, s5, s6, s7, colorstd8);
    return ret;
  }

  /// <summary>
  /// isActive, mode and colorstd8 go across as raw int pointers, with a null wrapper becoming a
  /// zero pointer; the string arguments and the return value are marshaled as strings.
  /// </summary>
  public string getChannelNumber(int no, SWIGTYPE_p_int isActive, string s0, SWIGTYPE_p_int mode, string s1, string s2, string s23, string s3, string s4, string s5, string s6, string s7, SWIGTYPE_p_int colorstd8) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getChannelNumber(swigCPtr, no, SWIGTYPE_p_int.getCPtr(isActive), s0, SWIGTYPE_p_int.getCPtr(mode), s1, s2, s23, s3, s4, s5, s6, s7, SWIGTYPE_p_int.getCPtr(colorstd8));
    return ret;
  }

  public void deleteChannelNumber(int no) {
    SMPlayerLibPINVOKE.CPlayerLib_deleteChannelNumber(swigCPtr, no);
  }

  public void duplicateChannelNumber(int no) {
    SMPlayerLibPINVOKE.CPlayerLib_duplicateChannelNumber(swigCPtr, no);
  }

  public void revertChannelChanges() {
    SMPlayerLibPINVOKE.CPlayerLib_revertChannelChanges(swigCPtr);
  }

  public void swapChannels(int a, int b) {
    SMPlayerLibPINVOKE.CPlayerLib_swapChannels(swigCPtr, a, b);
  }

  /// <summary>
  /// Returns the native int as is; this wrapper gives it no meaning.
  /// </summary>
  public int selectChannelNumberOp(int no) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_selectChannelNumberOp(swigCPtr, no);
    return ret;
  }

  public int getMetaText(int what, string str, int strsize) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_getMetaText(swigCPtr, what, str, strsize);
    return ret;
  }

  public string getMetaText2(int what, string str, int strsize) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getMetaText2(swigCPtr, what, str, strsize);
    return ret;
  }

  public int checkSetShared(string pSessionID) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_checkSetShared(swigCPtr, pSessionID);
    return ret;
  }

  public string getChannelNumberStr(int no) {
    string ret = SMPlayerLibPINVOKE.CPlayerLib_getChannelNumberStr(swigCPtr, no);
    return ret;
  }

  /// <summary>
  /// The sync type and the XML text are forwarded, and the native int result is returned without
  /// interpretation.
  /// </summary>
  public int doSyncChannels(int syncType, string xmlmeat) {
    int ret = SMPlayerLibPINVOKE.CPlayerLib_doSyncChannels(swigCPtr, syncType, xmlmeat);
    return ret;
  }

  public void setVolume12bit(int val) {
    SMPlayerLibPINVOKE.CPlayerLib_setVolume12bit(swigCPtr, val);
  }

  public void setDeviceType(int val) {
    SMPlayerLibPINVOKE.CPlayerLib_setDeviceType(swigCPtr, val);
  }

  public void setBrightness(int val) {
    SMPlayerLibPINVOKE.CPlayerLib_setBrightness(swigCPtr, val);
  }

  /// <summary>
  /// Creates the native object first, then wraps it with ownership true, so Dispose or the
  /// finalizer will delete it.
  /// </summary>
  public CPlayerLib() : this(SMPlayerLibPINVOKE.new_CPlayerLib(), true) {
  }
}
