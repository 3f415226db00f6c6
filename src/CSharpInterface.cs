/*
 * Lets native code call back into C# subclasses for seven window operations, while the base
 * virtual methods forward to the native implementation. The public constructor creates the native
 * object and then connects callbacks. Reflection finds which of the seven methods the runtime type
 * overrides, and a delegate is built only for those. All seven slots go to the native connect
 * call, with null for methods that are not overridden. A native callback enters a private
 * SwigDirectorMethod* bridge, which calls the virtual method and so reaches the override. It
 * converts between raw pointers and non-owning SWIGTYPE_p_void wrappers on the way.
 */
using System;
using System.Runtime.InteropServices;

public class CSharpInterface : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The delegate fields keep each callback referenced for the object's lifetime so the garbage
  /// collector cannot reclaim a delegate that native code may still call; a field stays null when
  /// its method is not overridden.
  /// </summary>
  private SwigDelegateCSharpInterface_0 swigDelegate0;
  private SwigDelegateCSharpInterface_1 swigDelegate1;
  private SwigDelegateCSharpInterface_2 swigDelegate2;
  private SwigDelegateCSharpInterface_3 swigDelegate3;
  private SwigDelegateCSharpInterface_4 swigDelegate4;
  private SwigDelegateCSharpInterface_5 swigDelegate5;
  private SwigDelegateCSharpInterface_6 swigDelegate6;

  /// <summary>
  /// This constructor does not connect callbacks, so instances created through it (such as
  /// SMPlayerLib.pUI's getter) never route native calls to overrides.
  /// </summary>
  internal CSharpInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CSharpInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CSharpInterface() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SMPlayerLibPINVOKE.delete_CSharpInterface(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The base implementation calls the native version; a subclass override replaces it for both
  /// managed and native callers.
  /// </summary>
  public virtual void winSetupWH(int w, int h) {
    SMPlayerLibPINVOKE.CSharpInterface_winSetupWH(swigCPtr, w, h);
  }

  public virtual void winFrameOut() {
    SMPlayerLibPINVOKE.CSharpInterface_winFrameOut(swigCPtr);
  }

  public virtual int winFrameOutComplete() {
    int ret = SMPlayerLibPINVOKE.CSharpInterface_winFrameOutComplete(swigCPtr);
    return ret;
  }

  public virtual void winResetView() {
    SMPlayerLibPINVOKE.CSharpInterface_winResetView(swigCPtr);
  }

  /// <summary>
  /// A zero native result comes back as null; otherwise a non-owning wrapper is returned.
  /// </summary>
  public virtual SWIGTYPE_p_void winLockFrame(int arg0) {
    IntPtr cPtr = SMPlayerLibPINVOKE.CSharpInterface_winLockFrame(swigCPtr, arg0);
    SWIGTYPE_p_void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
    return ret;
  }

  public virtual int winUnLockFrame(SWIGTYPE_p_void arg0, int arg1) {
    int ret = SMPlayerLibPINVOKE.CSharpInterface_winUnLockFrame(swigCPtr, SWIGTYPE_p_void.getCPtr(arg0), arg1);
    return ret;
  }

  public virtual void winMsg(string s) {
    SMPlayerLibPINVOKE.CSharpInterface_winMsg(swigCPtr, s);
  }

  /// <summary>
  /// The native object must exist before SwigDirectorConnect runs because the connect call passes
  /// swigCPtr.
  /// </summary>
  public CSharpInterface() : this(SMPlayerLibPINVOKE.new_CSharpInterface(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("winSetupWH", swigMethodTypes0)) swigDelegate0 = new SwigDelegateCSharpInterface_0(SwigDirectorMethodwinSetupWH);
    if (SwigDerivedClassHasMethod("winFrameOut", swigMethodTypes1)) swigDelegate1 = new SwigDelegateCSharpInterface_1(SwigDirectorMethodwinFrameOut);
    if (SwigDerivedClassHasMethod("winFrameOutComplete", swigMethodTypes2)) swigDelegate2 = new SwigDelegateCSharpInterface_2(SwigDirectorMethodwinFrameOutComplete);
    if (SwigDerivedClassHasMethod("winResetView", swigMethodTypes3)) swigDelegate3 = new SwigDelegateCSharpInterface_3(SwigDirectorMethodwinResetView);
    if (SwigDerivedClassHasMethod("winLockFrame", swigMethodTypes4)) swigDelegate4 = new SwigDelegateCSharpInterface_4(SwigDirectorMethodwinLockFrame);
    if (SwigDerivedClassHasMethod("winUnLockFrame", swigMethodTypes5)) swigDelegate5 = new SwigDelegateCSharpInterface_5(SwigDirectorMethodwinUnLockFrame);
    if (SwigDerivedClassHasMethod("winMsg", swigMethodTypes6)) swigDelegate6 = new SwigDelegateCSharpInterface_6(SwigDirectorMethodwinMsg);
    // Delegate slots left null tell the native side that no managed override exists for that
    // method.
    SMPlayerLibPINVOKE.CSharpInterface_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // The lookup uses the exact parameter types from swigMethodTypesN on the runtime type. If a
    // subclass MyUI overrides winMsg(string), DeclaringType is MyUI, which is a subclass of
    // CSharpInterface, so the result is true. Without an override DeclaringType is CSharpInterface
    // itself, and IsSubclassOf returns false for a type compared with itself.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(CSharpInterface));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodwinSetupWH(int w, int h) {
    winSetupWH(w, h);
  }

  private void SwigDirectorMethodwinFrameOut() {
    winFrameOut();
  }

  private int SwigDirectorMethodwinFrameOutComplete() {
    return winFrameOutComplete();
  }

  private void SwigDirectorMethodwinResetView() {
    winResetView();
  }

  /// <summary>
  /// Unwraps the override's returned wrapper into a raw pointer; a null return becomes a zero
  /// pointer via getCPtr.
  /// </summary>
  private IntPtr SwigDirectorMethodwinLockFrame(int arg0) {
    return SWIGTYPE_p_void.getCPtr(winLockFrame(arg0)).Handle;
  }

  private int SwigDirectorMethodwinUnLockFrame(IntPtr arg0, int arg1) {
    // A zero pointer from native code reaches the override as null; otherwise it is a wrapper that
    // does not own the memory.
    return winUnLockFrame((arg0 == IntPtr.Zero) ? null : new SWIGTYPE_p_void(arg0, false), arg1);
  }

  private void SwigDirectorMethodwinMsg(string s) {
    winMsg(s);
  }

  /// <summary>
  /// Delegate N's signature must match swigMethodTypesN and its bridge method, with pointers as
  /// IntPtr at this level.
  /// </summary>
  public delegate void SwigDelegateCSharpInterface_0(int w, int h);
  public delegate void SwigDelegateCSharpInterface_1();
  public delegate int SwigDelegateCSharpInterface_2();
  public delegate void SwigDelegateCSharpInterface_3();
  public delegate IntPtr SwigDelegateCSharpInterface_4(int arg0);
  public delegate int SwigDelegateCSharpInterface_5(IntPtr arg0, int arg1);
  public delegate void SwigDelegateCSharpInterface_6(string s);

  /// <summary>
  /// Index N here pairs with delegate N and the Nth check in SwigDirectorConnect; winUnLockFrame is
  /// looked up with SWIGTYPE_p_void even though its delegate carries an IntPtr.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[]{ typeof(int), typeof(int) };
  private static Type[] swigMethodTypes1 = new Type[]{  };
  private static Type[] swigMethodTypes2 = new Type[]{  };
  private static Type[] swigMethodTypes3 = new Type[]{  };
  private static Type[] swigMethodTypes4 = new Type[]{ typeof(int) };
  private static Type[] swigMethodTypes5 = new Type[]{ typeof(SWIGTYPE_p_void), typeof(int) };
  private static Type[] swigMethodTypes6 = new Type[]{ typeof(string) };
}
