/*
 * Loads the .NET Business Connector assembly by name and drives its Axapta type through an
 * AnyClass wrapper, passing each call on by method name. A caller logs on with LogonAs, then calls
 * static class methods or creates objects, and ends with Logoff. Objects that are created come
 * back wrapped in AX40Object.
 */
using System;
using System.Net;
using System.Reflection;


namespace Renraro.Axapta.AX40
{

  [System.Reflection.Obfuscation( Feature = "warn-on-reflection", Exclude = true )]
  public class AX40
  {
    const string ASSEMBLYNAME = "Microsoft.Dynamics.BusinessConnectorNet";
    /// <summary>
    /// This field is static, so it is shared by every instance. The first constructor call loads
    /// the assembly, and later constructor calls reuse it.
    /// </summary>
    static Assembly bizConn;
    AnyClass ax2;


    public AX40()
    {
      if ( bizConn == null )
        bizConn = Assembly.Load( ASSEMBLYNAME );

      if ( bizConn == null )
        throw new Exception( String.Format( "Unable to load '{0}'", ASSEMBLYNAME ) );

      // Each instance gets its own wrapper over the connector's Axapta type. All four methods
      // below go through this wrapper.
      ax2 = new AnyClass( bizConn.GetType( "Microsoft.Dynamics.BusinessConnectorNet.Axapta" ), null );
    }


    public object CallStaticClassMethod( string className, string methodName, params object[] args )
    {
      return ax2.Invoke( "CallStaticClassMethod", className, methodName, args );
    }


    public AX40Object CreateAxaptaObject( string className, params object[] args )
    {
      return new AX40Object(ax2.Invoke( "CreateAxaptaObject", className, args ) );
    }


    public void LogonAs( string user, string domain, NetworkCredential cred, string company, string language,
      string objectServer, string configuration )
    {
      ax2.Invoke( "LogonAs", user, domain, cred, company, language, objectServer, configuration );
    }


    public bool Logoff()
    {
      return (bool)ax2.Invoke( "Logoff" );
    }

  } // AX40
} // Renraro.Axapta.AX40
