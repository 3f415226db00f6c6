/*
 * Static C# entry points for native free functions and a global pUI pointer, following the same
 * conventions: null wrappers become zero pointers, zero pointers become null, and returned
 * wrappers do not own native memory. setupBuffer2 pins managed int arrays for the duration of its
 * call. appendStringItem rethrows any exception recorded during its native call.
 */
using System;

public class SMPlayerLib {
  public static void winSetupWH(int w, int h) {
    SMPlayerLibPINVOKE.winSetupWH(w, h);
  }

  public static void winFrameOut() {
    SMPlayerLibPINVOKE.winFrameOut();
  }

  public static int winFrameOutComplete() {
    int ret = SMPlayerLibPINVOKE.winFrameOutComplete();
    return ret;
  }

  public static void winResetView() {
    SMPlayerLibPINVOKE.winResetView();
  }

  /// <summary>
  /// A zero pointer returns null; otherwise the wrapper does not own the memory.
  /// </summary>
  public static SWIGTYPE_p_void winLockFrame(int x) {
    IntPtr cPtr = SMPlayerLibPINVOKE.winLockFrame(x);
    SWIGTYPE_p_void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
    return ret;
  }

  public static int winUnLockFrame(SWIGTYPE_p_void p, int x) {
    int ret = SMPlayerLibPINVOKE.winUnLockFrame(SWIGTYPE_p_void.getCPtr(p), x);
    return ret;
  }

  public static void winMsg(string s) {
    SMPlayerLibPINVOKE.winMsg(s);
  }

  /// <summary>
  /// The getter builds a new non-owning wrapper on every read through the internal constructor. It
  /// is never the managed object that was assigned, has no callbacks connected, and fails
  /// reference-equality checks.
  /// </summary>
  public static CSharpInterface pUI {
    set {
      SMPlayerLibPINVOKE.pUI_set(CSharpInterface.getCPtr(value));
    } 
    get {
      IntPtr cPtr = SMPlayerLibPINVOKE.pUI_get();
      CSharpInterface ret = (cPtr == IntPtr.Zero) ? null : new CSharpInterface(cPtr, false);
      return ret;
    } 
  }

  public static void setupBuffer1(int CoreImage, SWIGTYPE_p_int p1, SWIGTYPE_p_int p2, int BytePerComp, int sw709) {
    SMPlayerLibPINVOKE.setupBuffer1(CoreImage, SWIGTYPE_p_int.getCPtr(p1), SWIGTYPE_p_int.getCPtr(p2), BytePerComp, sw709);
  }

  public static void appendStringItem(SWIGTYPE_p_string s, SWIGTYPE_p_string value) {
    SMPlayerLibPINVOKE.appendStringItem(SWIGTYPE_p_string.getCPtr(s), SWIGTYPE_p_string.getCPtr(value));
    // After the native call returns, any exception recorded during it is retrieved and thrown here
    // on the managed side.
    if (SMPlayerLibPINVOKE.SWIGPendingException.Pending) throw SMPlayerLibPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void setupBuffer2(int CoreImage, int[] p1, int[] p2, int BytePerComp, int sw709) {
    // Both arrays stay pinned only inside the fixed blocks, so the pointers are valid just for
    // this call. A null or empty array yields a zero pointer.
    unsafe {
      fixed (int* swig_ptrTo_p1 = p1) {
        fixed (int* swig_ptrTo_p2 = p2) {
          SMPlayerLibPINVOKE.setupBuffer2(CoreImage, (IntPtr)swig_ptrTo_p1, (IntPtr)swig_ptrTo_p2, BytePerComp, sw709);
        }
      }
    }
  }

}
