// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and billing service: initialising,
// signing in with the asked permissions and sharing a link all succeed at once; Canvas payments
// always answer unpaid. Facebook.Unity.Example.MenuBase stands for the SDK sample's menu base class.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IPayResult : IResult { }

    class Result : ILoginResult, IShareResult, IPayResult
    {
        public string Error { get; set; }
        public override string ToString() => Error ?? "ok";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        public static readonly List<Uri> sharedLinks = new List<Uri>();

        /// <summary>
        /// Calls onInitComplete before it returns and ignores onHideUnity and authResponse, whereas
        /// the SDK initialises asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook SDK initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("Facebook app activated");

        /// <summary>
        /// Signs in at once with every permission asked for and no error; the SDK shows a login
        /// dialog that the user can cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken { Permissions = permissions.ToList() };
            callback?.Invoke(new Result());
        }

        /// <summary>
        /// Records the link and reports success without the share dialog that the SDK opens.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            sharedLinks.Add(contentURL);
            Debug.Log("Facebook shared " + contentURL + " \"" + contentTitle + "\": " + contentDescription);
            callback?.Invoke(new Result());
        }

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            sharedLinks.Clear();
        }

        public static class Canvas
        {
            // A billing stand-in: every payment is answered unpaid.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                Debug.Log("Facebook Canvas.Pay " + quantity + " x '" + product + "' (" + action + ")");
                callback?.Invoke(new Result { Error = "Payment not completed" });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    // The sample menus' base: the host types into a labelled field and clicks a labelled button.
    public abstract class MenuBase : MonoBehaviour
    {
        public readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        public string clicked;
        public IResult lastResult;

        protected abstract void GetGui();

        protected void OnGUI() => GetGui();

        protected void LabelAndTextField(string label, ref string text)
        {
            if (typed.TryGetValue(label, out var value)) text = value;
        }

        protected bool Button(string label)
        {
            if (clicked != label) return false;
            clicked = null;
            return true;
        }

        protected void HandleResult(IResult result)
        {
            lastResult = result;
            Debug.Log("Result: " + result);
        }
    }
}
