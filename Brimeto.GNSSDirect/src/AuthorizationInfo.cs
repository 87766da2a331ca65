using System;

namespace Brimeto.GNSSDirect
{
    /// <summary>
    /// Contains the authorization credentials for an application.
    /// </summary>
    /// <remarks>
    /// <para>The authorization credentials uniquely identify your application and
    /// must match what was provided when your developer's product key was generated. 
    /// If the authorization credentials accompanying an API call does not match the
    /// product key the API call will not proceed.</para>
    /// <para>You should typically store credentials in application constant values
    /// similar to: </para>
    /// <code>
    /// private static readonly Guid APP_ID = new Guid("00000000-0000-0000-0000-000000000000");
    /// private const string APP_NAME = "MyIntegration";
    /// private const string AUTH_KEY = "YOUR_AUTHORIZATION_KEY";
    /// </code>
    /// </remarks>
    /// <seealso cref="GNSSDirectEngine"/>
    [CLSCompliant(true)]
    public sealed class AuthorizationInfo
    {
        /// <summary>
        /// Unique ID for the application.
        /// </summary>
        /// <remarks>Typically, you store this as an application constant (see
        /// <see cref="AuthorizationInfo"/>).</remarks>
        public Guid AppID { get; internal set; }

        /// <summary>
        /// Unique application name for the application.
        /// </summary>
        /// <remarks>Typically, you store this as an application constant (see
        /// <see cref="AuthorizationInfo"/>).</remarks>
        public string AppName { get; internal set; }

        /// <summary>
        /// Authorization key.
        /// </summary>
        /// <remarks>Typically, you store this as an application constant (see
        /// <see cref="AuthorizationInfo"/>).</remarks>
        public string AuthorizationKey { get; internal set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// The authorization information typically is stored as application
        /// constants.
        /// </remarks>
        /// <seealso cref="GNSSDirectEngine"/>
        public AuthorizationInfo()
        { 
            // Default constructor
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appID">Application ID as specified when your
        /// developer keys were generated.</param>
        /// <param name="appName">Application name as specified when your
        /// developer keys were generated.</param>
        /// <param name="authorizationKey">Authorization key as issued with
        /// your developer keys.</param>
        /// <exception cref="System.ArgumentNullException">appName is null</exception>
        /// <exception cref="System.ArgumentException">appName is empty</exception>
        /// <exception cref="System.ArgumentException">appID is empty</exception>
        /// <exception cref="System.ArgumentNullException">authorizationKey is null</exception>
        /// <exception cref="System.ArgumentException">authorizationKey is empty</exception>
        public AuthorizationInfo(Guid appID, string appName, string authorizationKey)
        {
            // Null is checked first so a null name raises ArgumentNullException; the IsNullOrEmpty
            // test below then only ever rejects "".
            if (appName == null)
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentException("appName is empty");
            }

            // The order of these checks decides which exception a caller sees when several
            // arguments are bad: name first, then ID, then key.
            if (appID == Guid.Empty)
            {
                throw new ArgumentException("appID is empty");
            }

            // As with appName, null is tested first so it gets ArgumentNullException rather than
            // the ArgumentException for "".
            if (authorizationKey == null)
            {
                throw new ArgumentNullException("authorizationKey");
            }

            if (string.IsNullOrEmpty(authorizationKey))
            {
                throw new ArgumentException("authorizationKey is empty");
            }

            // Only null and "" are rejected, so a name or key made of spaces is accepted. The
            // parameterless constructor skips all of these checks, leaving the strings null and
            // AppID at Guid.Empty.
            this.AppID = appID;
            this.AppName = appName;
            this.AuthorizationKey = authorizationKey;
        }
    }
}
