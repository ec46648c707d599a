using Renraro.Axapta.AX40;


namespace Renraro.Axapta
{
  /// <summary>
  /// Functionality to load the Dynamics Axapta 40 NET Business Connector and class within it.
  /// </summary>
  public class AXClass40Net : AXClass  
  {    
    /// <summary>
    /// Created in the constructor, so every Call goes to this one object instance.
    /// </summary>
    AX40Object axClass = null;


    public AXClass40Net( AXCon40Net axapta, string className, params object[] args)
      : base (axapta, className, args) 
    { 
      // A null args array is routed to the overload without arguments, so the connector is never
      // handed a null array.
      if (args == null)
        axClass = axapta.AxNet.CreateAxaptaObject(className);
      else
        axClass = axapta.AxNet.CreateAxaptaObject(className, args);
    }


    ~AXClass40Net() { this.Dispose(false); }


    public override object Call( string methodName, params object[] pars )
    {
      // Same null routing as the constructor: a null pars array becomes a call without arguments.
      if ( pars == null )
        return axClass.Call( methodName );
      else
        return axClass.Call( methodName, pars );
    }
  
  } // AXClass40NET


} // Renraro.Axapta
