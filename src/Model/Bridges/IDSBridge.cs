/*
 * Gets an XML IntuitResponse, either from the string passed in or by an OAuth-based request
 * through FeatureBridgeProxy to a URL built from the realm ID, then wraps it in an
 * IDSResponseWrapper. The constructor does all the loading, and the three list getters only read
 * from that wrapper. Fetch and parse failures are swallowed, so a bad reply leaves the wrapper
 * holding a null response.
 */
namespace OLB_Center.WPF.Model.Bridges
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Xml.Serialization;
    using ManagedCommon.Utils.Tracing;
    using OLB_Center.WPF.Model.QBNativeProxy;
    class IDSBridge
    {
        private IDSResponseWrapper iDSResponseWrapper;
        public IDSBridge(string currentIDSConfiguration, string XMLResponse)
        {
            string webResponse = string.Empty;
            IntuitResponse intuitResponse=null;
            // A null XMLResponse selects the live fetch; any non-null string, even an empty one,
            // is parsed as given.
            if (XMLResponse==null)
            {
                webResponse = GetIDSWebResponse(currentIDSConfiguration);
                // IAMDialogStatus is only set on the fetch path, so with supplied XML it keeps its
                // default of false.
                IAMDialogStatus = true;
                // The proxy can return the literal text "False", which is bool.FalseString. That
                // reply is treated as a declined sign-in: the reply is emptied and IAMDialogStatus
                // is set to false.
                if (webResponse == bool.FalseString)
                {
                    webResponse = String.Empty;
                    IAMDialogStatus = false;
                }
            }
            else
            {
                webResponse = XMLResponse;
            }
            // webResponse can be null here when the realm ID was empty or the request failed; the
            // StringReader and the parse both run inside the try, so that case yields null.
            intuitResponse = DeserializeWebResponce(webResponse);
            this.iDSResponseWrapper = new IDSResponseWrapper(intuitResponse);
        }

        public bool IAMDialogStatus
        {
            get; set;
        }

        public List<string> GetAccIDsNotsubscribedToApp()
        {
            List<string> accIds = null;
            if (this.iDSResponseWrapper != null)
            {
                accIds = this.iDSResponseWrapper.GetAccIDsNotSubscribedToApp();
            }

            return accIds;
        }

        public List<string> GetAccIDsSubscribedToApp()
        {
            List<string> accIds = null;
            if (this.iDSResponseWrapper != null)
            {
                accIds = this.iDSResponseWrapper.GetAccIDsSubscribedToApp();
            }

            return accIds;
        }

        public List<string> GetCCNumsSubscribedToApp()
        {
            List<string> ccNums = null;
            if (this.iDSResponseWrapper != null)
            {
                ccNums = this.iDSResponseWrapper.GetCCNumsSubscribedToApp();
            }

            return ccNums;
        }

        /// <summary>
        /// Handler to load the assemblies. This is required to prevent from GenericBusinessRules Issue due to new 
        /// SaasMerchantComponentsLib.Dynamic assembly
        /// </summary>
        private static Assembly AssembalyResolveHandler(object sender, ResolveEventArgs args)
        {
            string libPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), new AssemblyName(args.Name).Name + ".dll");
            if (!File.Exists(libPath))
            {
                // Returning null from an AssemblyResolve handler tells the runtime this handler
                // could not supply the assembly.
                return null;
            }

            return Assembly.LoadFrom(libPath);
        }

        private IntuitResponse DeserializeWebResponce(string webResponse)
        {
            IntuitResponse intuitResponse = null;
            XmlSerializer serializer = new XmlSerializer(typeof(IntuitResponse));
            try
            {
                intuitResponse = (IntuitResponse)serializer.Deserialize(new StringReader(webResponse));
            }
            catch (Exception)
            {

            }

            return intuitResponse;
        }

        private string GetIDSWebResponse(string targetURL)
        {

            string realmId = FeatureBridgeProxy.GetRealmId();
            string webResponse =null;
            // Without a realm ID no request is made and null is returned.
            if (realmId == string.Empty)
            {
                return webResponse;
            }

            // The configuration is a format string: with realm ID 123, "prefix{0}suffix" becomes
            // "prefix123suffix".
            targetURL = string.Format(targetURL, realmId);

            try
            {
                webResponse = FeatureBridgeProxy.GetOauthBasedWebResponse(targetURL);
            }
            catch (Exception) 
            {
                // After logging, webResponse is still null, so the caller's parse yields a null
                // response.
                TraceMessage.Error("IDSBridge::GetWebResponse - FeatureBridgeProxy.GetOauthBasedWebResponse Invoke failed");
            }

            return webResponse;

        }
    }

}
