/*
 * Connects to Dynamics AX through the .NET Business Connector wrapper AX40. It supplies the logon,
 * logoff, static-call and instance-call steps that the AXCon base runs between its counted Logon
 * and Logoff. Logon builds a network credential from the stored user, password and domain. A
 * container returned by AX can be copied into a 0-based array.
 */
using System;
using System.Net;
using Renraro.Axapta.AX40;


namespace Renraro.Axapta
{
  /// <summary>
  /// Functionality to load the AX 4.0 .NET Business Connector and class within it.
  /// </summary>
  public class AXCon40Net : AXCon
  {
    /// <summary>
    /// Created in the constructor. Every call, logon and logoff on this connection then uses it.
    /// </summary>
    internal AX40.AX40         AxNet;


    public AXCon40Net( string user, string domain, string userPassword, string company, string configuration )
      : this( user, domain, userPassword, company, "", "", "", configuration ) { }


    public AXCon40Net( string user, string domain, string userPassword, string company, string language,
                          string serverManager, string objectServer, string configuration )
      : base( user, domain, userPassword, company, language, serverManager, objectServer, configuration )
    {
      // Fails when the connector assembly cannot be loaded. The error is rethrown with a readable
      // message, and the original is kept as the inner exception.
      try { AxNet = new AX40.AX40(); }
      catch ( Exception ex )
      {
        throw new Exception( MSG_UnableToFindDynamicsAXDotNETBusinessConnector, ex );
      }
    }


    public override AXClass New( string className, params object[] args )
    {
      return new AXClass40Net( this, className, args );
    }


    protected override object callStatic( string className, string methodName, params object[] methodArgs )
    {
      // When methodArgs is null, this calls the overload with no extra arguments, so an empty
      // params array is forwarded instead of null.
      if ( methodArgs == null )
        return AxNet.CallStaticClassMethod( className, methodName );
      else
        return AxNet.CallStaticClassMethod( className, methodName, methodArgs );
    }


    protected override object call( string className, object[] constructArgs, string methodName, params object[] methodArgs )
    {
      AX40.AX40Object obj;
      // Null constructor arguments are handled the same way. A new AX object is built on every
      // call, so its state does not carry over to the next call.
      if ( constructArgs == null )
        obj = AxNet.CreateAxaptaObject( className );
      else
        obj = AxNet.CreateAxaptaObject( className, constructArgs );

      if ( methodArgs == null )
        return obj.Call( methodName );
      else
        return obj.Call( methodName, methodArgs );
    }


    protected override void logon()
    {
      try {
        // The stored serverManager value is not sent by this logon. If logon fails, the new
        // message lists the settings but leaves out the password.
        NetworkCredential credential = new NetworkCredential( user, userPassword, domain );
        this.AxNet.LogonAs( user, domain, credential, company, language, objectServer, configuration );
      }
      catch ( Exception ex )
      {
        throw new Exception(
          MSG_UnableToLogonToAXviaNET( user, domain, company, language, objectServer, configuration, ex.Message ),
          ex );
      }
    }


    protected override void logoff()
    {
      this.AxNet.Logoff();
    }


    protected internal override object[] ConvertContainerToArray( object axContainer )
    {
      AXContainer axcontainer = new AXContainer( axContainer );
      if ( axcontainer == null )
        throw new Exception( MSG_ObjectIsNotAnAxaptaContainer );

      // Item indexes start at 1. A Count of 2 reads get_Item(1) and get_Item(2) into objs[0] and
      // objs[1].
      object[] objs = new object[axcontainer.Count];
      for ( int i = 0; i < objs.Length; i++ )
        objs[i] = axcontainer.get_Item( i + 1 );

      return objs;
    }

  } // AXCon40NET


} // Renraro.Axapta
