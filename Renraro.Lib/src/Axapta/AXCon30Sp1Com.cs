/*
 * Connects to Dynamics AX through a COM Business Connector object. It supplies the logon, logoff,
 * static-call and instance-call steps that the AXCon base runs between its counted Logon and
 * Logoff. Arguments are packed into a 1-based parameter list before each call, and a container
 * returned by AX can be copied into a 0-based array. The domain sent to the base is always empty.
 */
using System;
using Com30sp1 = Renraro.Axapta.Com30sp1;


namespace Renraro.Axapta
{
  /// <summary>
  /// Functionality to load the AX 3.0 SP1 COM Business Connector and class within it.
  /// </summary>
  public class AXCon30Sp1Com  : AXCon  
  {
    /// <summary>
    /// Created once in the constructor. Every call, logon and logoff on this connection then uses
    /// it.
    /// </summary>
    internal Com30sp1.Axapta2Class AxCom;


    public AXCon30Sp1Com( string user, string userPassword, string company, string configuration )
      : this(user, userPassword, company, "", "", "", configuration ) { }


    public AXCon30Sp1Com( string user, string userPassword, string company, string language,
                          string serverManager, string objectServer, string configuration )
      : base( user, "", userPassword, company, language, serverManager, objectServer, configuration )
    {
      // Creating the object fails when the COM connector is not registered. The error is rethrown
      // with a readable message, and the original is kept as the inner exception.
      try { AxCom = new Com30sp1.Axapta2Class(); }
      catch ( Exception ex )
      {
        throw new Exception( MSG_UnableToFindDynamicsAXCOMBusinessConnector, ex );
      }
    }


    public override AXClass New( string className, params object[] args )
    {
      return new AXClass30Sp1Com( this, className, args );
    }


    protected override object callStatic( string className, string methodName, params object[] methodArgs )
    {
      return this.AxCom.CallStaticClassMethodEx( className, methodName, CreateAxaptaParameterList( methodArgs ) );
    }


    protected override object call( string className, object[] constructArgs, string methodName, params object[] methodArgs )
    {
      // A new AX object is built on every call, so state set on it by one call is not seen by the
      // next.
      Com30sp1.IAxaptaObject obj = this.AxCom.CreateObjectEx( className, CreateAxaptaParameterList( constructArgs ) );
      return obj.CallEx( methodName, CreateAxaptaParameterList( methodArgs ) );
    }


    protected override void logon()
    {
      // Uses the settings stored by the base constructor. If logon fails, the new message lists
      // those settings but leaves out the password.
      try { this.AxCom.Logon2( user, userPassword, company, language, serverManager, objectServer, configuration, false, "", "" ); }
      catch ( Exception ex )
      {
        throw new Exception(
          MSG_UnableToLogonToAXviaCOM( user, company, language, serverManager, objectServer, configuration, ex.Message ),
          ex );
      }
    }


    protected override void logoff()
    {
      this.AxCom.Logoff();
    }


    internal static Com30sp1.AxaptaParameterList CreateAxaptaParameterList( params object[] args )
    {
      Com30sp1.AxaptaParameterList parList = new Com30sp1.AxaptaParameterListClass();
      if ( args != null )
      {
        // Positions start at 1. For example, args {a, b} gives Size 2, with a at 1 and b at 2.
        // Null args give an empty list.
        parList.Size = args.Length;
        for ( int i = 0; i < args.Length; i++ )
          parList[i + 1] = args[i];
      }
      return parList;
    }


    protected internal override object[] ConvertContainerToArray( object axContainer )
    {
      Com30sp1.IAxaptaContainer axcontainer = axContainer as Com30sp1.IAxaptaContainer;
      if ( axcontainer == null )
        throw new Exception( MSG_ObjectIsNotAnAxaptaContainer );

      // Container positions start at 1. A Length of 3 reads Peek(1) through Peek(3) into objs[0]
      // through objs[2].
      object[] objs = new object[axcontainer.Length()];
      for ( int i = 0; i < objs.Length; i++ )
        objs[i] = axcontainer.Peek( i + 1 );

      return objs;
    }
  
  } // AXCon30SP1


} // Renraro.Axapta
