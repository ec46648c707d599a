/*
 * Wraps an object returned by CreateAxaptaObject and forwards each method call, by name, to that
 * object's Call method.
 */
namespace Renraro.Axapta.AX40
{
  public class AX40Object
  {
    AnyClass ax2Obj;


    internal AX40Object( object ax40ObjectInstance )
    {
      ax2Obj = new AnyClass( ax40ObjectInstance );
    }


    public object Call( string methodName, params object[] args )
    {
      return ax2Obj.Invoke( "Call", methodName, args );
    }

  } // AX40Object
} // Renraro.Axapta.AX40
