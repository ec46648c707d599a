/*
 * Holds the settings that AXCon.Create uses to choose and build a connection. All string fields
 * start empty, and each Set method clears them before it assigns any value. Version is never
 * touched by reset or by Set, so it must be assigned directly.
 */
using System;
using Renraro.Axapta;


namespace Renraro.Axapta
{
  /// <summary>
  /// This class defines the properties for a Dynamics Axapta connection.
  /// </summary>
  public class AXConProperties
  {

    /// <summary>Denotes the version of Ax to connect to: AX30COM, AX40NET</summary>
    public AXVersion Version;

    /// <summary>user</summary>
    public string User;

    /// <summary>domain (Ax40.NET logon only)</summary>
    public string Domain;

    /// <summary>password</summary>
    public string Password;

    /// <summary>company</summary>
    public string Company;

    /// <summary>language</summary>
    public string Language;

    /// <summary>server manager</summary>
    public string ServerManager;

    /// <summary>object server</summary>
    public string ObjectServer;

    /// <summary>configuration</summary>
    public string Configuration;


    /// <summary>
    /// Starts every string field as empty rather than null.
    /// </summary>
    public AXConProperties()
    {
      reset();
    }


    public void Set( string user, string domain, string password, string company, string language,
                      string serverManager, string objectServer, string configuration )
    {
      // Clearing first means a field not passed here is left empty instead of keeping an earlier
      // value. For example, calling Set40 after the full Set empties Language, ServerManager and
      // ObjectServer.
      reset();
      User = user;
      Domain = domain;
      Password = password;
      Company = company;
      Language = language;
      ServerManager = serverManager;
      ObjectServer = objectServer;
      Configuration = configuration;
    }


    public void Set40( string user, string domain, string password, string company, string configuration )
    {
      // Language, ServerManager and ObjectServer stay empty. The 4.0 .NET connection takes these
      // as empty strings.
      reset();
      User = user;
      Domain = domain;
      Password = password;
      Company = company;
      Configuration = configuration;
    }


    public void Set( string user, string password, string company, string configuration )
    {
      // Domain stays empty here. The COM connections pass an empty domain in any case.
      reset();
      User = user;
      Password = password;
      Company = company;
      Configuration = configuration;
    }


    private void reset()
    {
      // Domain is also cleared, so a COM setup made after a 4.0 setup does not keep the old
      // domain.
      User = "";
      Domain = "";
      Password = "";
      Company = "";
      Language = "";
      ServerManager = "";
      ObjectServer = "";
      Configuration = "";
    }
  }

} // Renraro.Axapta
