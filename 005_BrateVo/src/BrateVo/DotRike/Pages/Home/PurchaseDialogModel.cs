/*
 * Wraps a ProductModel and one ProductMaster for the purchase dialog, holds the two message
 * formats and forwards purchases. Gold and Medal read the ProductModel on every access, so they
 * show balances after any payment, while the master and the formats are fixed at construction.
 * Each successful purchase is reported as an analytics custom event named after the payment kind
 * and the product id.
 */
using TaskNavigation;
using UnityEngine.Analytics;

using GeneratedCommon.Data;

using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    public class PurchaseDialogModel : BindableBase
    {
        private ProductModel _productModel;

        public PurchaseDialogModel(ProductModel productModel, ProductMaster master, string confirmationTextFormat, string resultTextFormat)
        {
            _productModel = productModel;
            ProductMaster = master;
            ConfirmationTextFormat = confirmationTextFormat;
            ResultTextFormat = resultTextFormat;
        }

        /// <summary>
        /// 対象とする商品を取得します。
        /// </summary>
        public ProductMaster ProductMaster { get; private set; }

        /// <summary>
        /// 購入する際に表示するダイアログの確認用メッセージ書式を取得します。
        /// </summary>
        public string ConfirmationTextFormat { get; private set; }

        /// <summary>
        /// 購入結果のメッセージ書式を取得します。
        /// </summary>
        public string ResultTextFormat { get; private set; }

        /// <summary>
        /// 課金アイテムが購入可能であるかどうかを取得します。
        /// </summary>
        public bool CanBuyIAP { get { return ProductMaster.ProductIds != null; } }

        /// <summary>
        /// 所有しているゴールド数を取得します。
        /// </summary>
        public int Gold { get { return _productModel.Gold.Item; } }

        /// <summary>
        /// 所有しているメダル数を取得します。
        /// </summary>
        public int Medal { get { return _productModel.Medal.Item; } }

        /// <summary>
        /// ゴールドで購入する事を試みます。
        /// </summary>
        /// <returns>成功した場合、true を返します。</returns>
        public bool PurchaseWithGold()
        {
            // Passes the whole master to the ProductModel, which decides whether the payment
            // succeeds; a failed attempt sends no analytics event.
            var res = _productModel.PurchaseWithGold(ProductMaster);
            if (res)
            {
                // The event name is the payment kind, a space, then the product id.
                Analytics.CustomEvent("PurchaseWithGold " + ProductMaster.Id);
            }
            return res;
        }

        /// <summary>
        /// メダルで購入する事を試みます。
        /// </summary>
        /// <returns>成功した場合、true を返します。</returns>
        public bool PurchaseWithMedal()
        {
            // Same pattern as PurchaseWithGold, using the medal balance and event name.
            var res = _productModel.PurchaseWithMedal(ProductMaster);
            if (res)
            {
                Analytics.CustomEvent("PurchaseWithMedal " + ProductMaster.Id);
            }
            return res;
        }
    }
}
