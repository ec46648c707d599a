using System;


namespace Renraro.Axapta
{
  /// <summary>
  /// Dynamics Axapta connection class.  Used to Logon / Call / Logoff a Dynamics Axapta class.
  /// It is possible with a single instance of the class to CALL Axapta methods multiple times,
  ///  as well as an instance of the AXClass class to send multiple calls to the same instantiated class.
  ///  &lt;P&gt;The class automatically connects, call the method passed, then disconnects.  On connect, if another call
  ///  methods are sent to Axapta, the connectivity is maintained until the DisconnectFromAx method is called.
  ///  connectivity needs to be maintained by code.
  /// </summary>
  public abstract class AXCon
  {
    /// <summary>
    /// Set once by the constructor and read by the subclasses' logon(); COM subclasses pass an
    /// empty domain.
    /// </summary>
    protected string user;
    protected string domain;
    protected string userPassword;
    protected string company;
    protected string language;
    protected string serverManager;
    protected string objectServer;
    protected string configuration;


    internal const string MSG_ObjectIsNotAnAxaptaContainer              = "The object specified is not an AxaptaContainer!";
    internal const string MSG_UnableToFindDynamicsAXCOMBusinessConnector = "Unable to find the Dynamics AX COM Business Connector!\r\nIt is not installed or registered on your system.";
    internal const string MSG_UnableToFindDynamicsAXDotNETBusinessConnector = "Unable to find the Dynamics AX .NET Business Connector!\r\nIt is not installed on your system.";

    /// <summary>
    /// Nesting depth of Logon calls; the connector session is open exactly while this is above
    /// zero.
    /// </summary>
    private int loginStatus = 0;


    public abstract AXClass New(string className, params object[] args);


    protected abstract object callStatic( string className, string methodName, params object[] methodArgs );


    protected abstract object call( string className, object[] constructArgs, string methodName, params object[] methodArgs );


    protected abstract void logon();


    protected abstract void logoff();


    /// <summary>
    /// Language, server manager and object server default to empty strings.
    /// </summary>
    protected AXCon( string user, string domain, string userPassword, string company, string configuration )
      : this( user, domain, userPassword, company, "", "", "", configuration ) { }


    protected AXCon( string user, string domain, string userPassword, string company, string language,
                     string serverManager, string objectServer, string configuration )
    {
      this.user = user;
      this.domain = domain;
      this.userPassword = userPassword;
      this.company = company;
      this.language = language;
      this.serverManager = serverManager;
      this.objectServer = objectServer;
      this.configuration = configuration;
    }


    /// <summary>
    /// The password is never written into the message; the COM text lists the server manager but no
    /// domain.
    /// </summary>
    protected internal static string MSG_UnableToLogonToAXviaCOM( string user, string company, string language,
      string serverManager, string objectServer, string configuration, string exceptionMessage)
    {
      return string.Format(
        "Unable to logon to Dynamics AX via the COM Business Connector using the following properties:\r\n" +
        "User: {0}\r\n" +
        "Company: {1}\r\n" +
        "Language: {2}\r\n" +
        "ServerManager: {3}\r\n" +
        "ObjectServer: {4}\r\n" +
        "Configuration: {5}\r\n\r\n" +
        "With the following error message:\r\n{6}\r\n",
        user, company, language, serverManager, objectServer, configuration, exceptionMessage);
    }


    /// <summary>
    /// Lists domain but no server manager, and also leaves out the password.
    /// </summary>
    protected internal static string MSG_UnableToLogonToAXviaNET( string user, string domain, string company, string language,
      string objectServer, string configuration, string exceptionMessage )
    {
      return string.Format(
        "Unable to logon to Dynamics AX via the via the .NET Business Connector using the following properties:\r\n" +
        "User: {0}\r\n" +
        "Domain: {1}\r\n" +
        "Company: {2}\r\n" +
        "Language: {3}\r\n" +
        "ObjectServer: {4}\r\n" +
        "Configuration: {5}\r\n\r\n" +
        "With the following message:\r\n{6}\r\n",
        user, domain, company, language, objectServer, configuration, exceptionMessage);
    }


    /// <summary>
    /// Message for a name that does not split into exactly one class and one method.
    /// </summary>
    protected internal static string MSG_CallSyntaxError( string classDotMethodName )
    {
      return string.Format( "A class and method name syntax error! '{0}'\r\n" +
                            "Correct syntax example: 'RenraroQueries.GetPrices'", classDotMethodName );
    }


    /// <summary>
    /// Call a static Dynamics AX method using Ax .NET classes
    /// </summary>
    /// <param name="classDotMethodName">Class and method name of the method to call in form of 'CLASSNAME.METHODNAME'</param>
    /// <param name="methodArgs">Dynamic list of input arguments depending on the method being called</param>
    /// <returns>Returns the value returned from the AX method.  //Cast to the proper type.</returns>
    public object CallStatic( string classDotMethodName, params object[] methodArgs )
    {
      return CallStatic( AXConversion.None, classDotMethodName, methodArgs );
    }


    /// <summary>
    /// Call a static Dynamics AX method using Ax .NET classes
    /// </summary>
    /// <param name="conversion">Specifies a Container Type conversion: none, =&gt; Array</param>
    /// <param name="classDotMethodName">Class and method name of the method to call in form of 'CLASSNAME.METHODNAME'</param>
    /// <param name="methodArgs">Dynamic list of input arguments depending on the method being called</param>
    /// <returns>Returns the value returned from the AX method.  //Cast to the proper type.</returns>
    /// <seealso cref="CallStatic(string,object[])"/>
    public object CallStatic( AXConversion conversion, string classDotMethodName, params object[] methodArgs )
    {
      // "RenraroQueries.GetPrices" splits into two parts; "A" gives one part and "A.B.C" gives
      // three, and both throw here before any logon.
      string[] classMethod = classDotMethodName.Split('.');
      if ( classMethod.Length != 2 )
        throw new Exception( MSG_CallSyntaxError( classDotMethodName ) );

      // Logoff sits in finally so the nesting count is lowered even when the call or the
      // conversion throws.
      try
      {
        // Inside an outer Logon this only raises the count, so the existing session is reused.
        this.Logon();
        // Conversion runs before Logoff, while the session is still counted as open.
        return convert( this.callStatic( classMethod[0], classMethod[1], methodArgs ), conversion );
      }
      finally { this.Logoff(); }
    }


    /// <summary>
    /// Call a instanced Dynamics AX method using AX .NET classes
    /// </summary>
    /// <param name="classDotMethodName">Class and method name of the method to call in form of "CLASSNAME.METHODNAME"</param>
    /// <param name="constructArgs">Dynamic list of arguments needed for specified class constructor (understands IEnumerable: array, ArrayList)</param>
    /// <param name="methodArgs">Dynamic list of input arguments depending on the class-method being called</param>
    /// <returns>Returns the value returned from the AX method.  //Cast to the proper type.</returns>
    public object Call( string classDotMethodName, object[] constructArgs, params object[] methodArgs )
    {
      return Call( AXConversion.None, classDotMethodName, constructArgs, methodArgs );
    }


    /// <summary>
    /// Call a instanced Dynamics AX method using AX .NET classes
    /// </summary>
    /// <param name="conversion">Specifies a Container Type conversion: none, =&gt; Array</param>
    /// <param name="classDotMethodName">Class and method name of the method to call in form of "CLASSNAME.METHODNAME"</param>
    /// <param name="constructArgs">Dynamic list of arguments needed for specified class constructor (understands IEnumerable: array, ArrayList)</param>
    /// <param name="methodArgs">Dynamic list of input arguments depending on the class-method being called</param>
    /// <returns>Returns the value returned from the AX method. //Cast to the proper type.</returns>
    /// <seealso cref="Call(string,object[],object[])"/>
    public object Call( AXConversion conversion, string classDotMethodName, object[] constructArgs, params object[] methodArgs )
    {
      // Same two-part rule as CallStatic: anything other than exactly one dot throws before logon.
      string[] classMethod = classDotMethodName.Split('.');
      if ( classMethod.Length != 2 )
        throw new Exception( MSG_CallSyntaxError( classDotMethodName ) );

      try
      {
        // A new AX object is built from constructArgs on every call; it does not persist between
        // calls.
        this.Logon();
        return convert( this.call( classMethod[0], constructArgs, classMethod[1], methodArgs ), conversion );
      }
      finally { this.Logoff(); } 
    }


    /// <summary>
    /// Only the first, outermost Logon opens the session. Example: Logon, Logon, Logoff leaves the
    /// count at 1 and the session open.
    /// </summary>
    internal void Logon()
    {
      if ( loginStatus == 0 )
        logon();

      loginStatus++;
    }


    internal void Logoff()
    {
      // Logoff without a matching Logon does nothing, so the count never drops below zero.
      if ( loginStatus == 0 )
        return;

      // Only the last, outermost Logoff closes the session.
      if ( loginStatus == 1 )
        logoff();

      loginStatus--;
    }


    /// <summary>
    /// COM versions get no domain; only the 4.0 .NET connector receives properties.Domain.
    /// </summary>
    public static AXCon Create( AXConProperties properties )
    {
      switch ( properties.Version )
      {
        case AXVersion.AX30COMSP1:
          return new AXCon30Sp1Com( properties.User, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );

        case AXVersion.AX30COMSP2:
          return new AXCon30Sp2Com( properties.User, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );

        case AXVersion.AX30COMSP3:
          return new AXCon30Sp3Com( properties.User, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );

        case AXVersion.AX30COMSP4:
          return new AXCon30Sp4Com( properties.User, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );

        case AXVersion.AX30COMSP5:
          return new AXCon30Sp5Com( properties.User, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );

        case AXVersion.AX40NET:
        // Any version not listed here falls back to the 4.0 .NET connector.
        default:
          return new AXCon40Net(    properties.User, properties.Domain, properties.Password, properties.Company, properties.Language,
                                    properties.ServerManager, properties.ObjectServer, properties.Configuration );
      }
    }


    /// <summary>
    /// Unknown conversion values return the object unchanged, the same as None.
    /// </summary>
    private object convert( object obj, AXConversion conversion )
    {
      switch ( conversion )
      {
        case AXConversion.None:
          return obj;

        case AXConversion.ContainerToArray:
          return this.ConvertContainerToArray( obj );

        default:
          return obj;
      }
    }


    /// <summary>
    /// Each connector overrides this; the base only throws.
    /// </summary>
    protected internal virtual object[] ConvertContainerToArray( object axContainer )
    {
      throw new Exception( "ConvertContainerToArray() is not yet implemented for the COM Connector version in use!" );
    }
  } // AXCon

} // Renraro.Axapta
