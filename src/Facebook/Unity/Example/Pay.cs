/*
 * Example menu screen with an editable product field and a button that sends that product to
 * Facebook canvas Pay with action "purchaseitem" and quantity 1. The response goes to the
 * inherited HandleResult.
 */
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
          FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, null, null, null, null, null, this.HandleResult);
        }
    }
}
