/*
 * Drives Unity IAP for the game's products. The constructor builds the product list from the
 * masters, registers it and starts asynchronous store initialization, and OnInitialized later
 * stores the controller. BuyProductAsync starts a purchase and returns the task of the shared
 * _tcs, which ProcessPurchase, OnPurchaseFailed or an early error completes. Only the latest
 * purchase is tracked, because each new buy cancels the previous task. A successful purchase
 * yields null, and a store-reported failure yields a message string rather than a fault.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using GeneratedCommon.Api;
using WelneLio;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using SystemAsync;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BrateVo.DotRike
{
    public class IAPManager : IStoreListener
    {
        /// <summary>
        /// Id is the product master id in decimal, and it doubles as the Unity product id, so
        /// WithID lookups and ProcessPurchase matching both rely on that format.
        /// </summary>
        public class BillingProduct
        {
            public BillingProduct(string id, ProductType type, IDs storeIDs)
            {
                Id = id;
                Type = type;
                StoreIDs = storeIDs;
            }

            public string Id { get; private set; }

            public ProductType Type { get; private set; }

            public IDs StoreIDs { get; private set; }
        }

        /// <summary>
        /// These fields are static, so once any instance has initialized the store, every instance
        /// sees it as initialized. They are assigned only in OnInitialized.
        /// </summary>
        private static IStoreController _storeController;
        private static IExtensionProvider _storeExtensionProvider;
        private List<BillingProduct> _products = new List<BillingProduct>();

        private GameModel _game;
        private ILoading _loading;

        /// <summary>
        /// Completion source of the purchase in flight; the store callbacks complete whichever one
        /// is current when they fire.
        /// </summary>
        private TaskCompletionSource<string> _tcs;

        public IAPManager(GameModel game, ILoading loading)
        {
            _game = game;
            _loading = loading;
            // CreateProducts must run first because InitializePurchasing reads _products to
            // register them with the builder.
            CreateProducts(_game.Masters);
            InitializePurchasing();
        }

        private void InitializePurchasing()
        {
            // Because the controller is static, a later instance returns here and its product list
            // is not registered again.
            if (IsInitialized())
            {
                return;
            }

            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
            // Microsoft Store(Windows Phone)と共通のDLLなため、Unity/Connectで利用可能に見せている用だが
            // プロパティがなければスルーされるので、ここで有効にすると本番アプリまで影響が出るので無効にしておく
            builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = false;

            foreach (var p in _products)
            {
                builder.AddProduct(p.Id, p.Type, p.StoreIDs);
            }

            // Initialization finishes later through OnInitialized or OnInitializeFailed. Until
            // then IsInitialized is false and buys fail with NotInitialized.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return _storeController != null && _storeExtensionProvider != null;
        }

        public Task<string> BuyProductAsync(int productMasterId)
        {
            return
                (Task<string>)_loading.LoadingOn(_ =>
                {
                    return BuyProductAsyncInternal(productMasterId);
                }, System.Threading.CancellationToken.None);
        }

        private Task<string> BuyProductAsyncInternal(int productMasterId)
        {
            // For example, master id 12 becomes "12", the same string CreateProducts used as the
            // BillingProduct Id.
            var productId = productMasterId.ToString();
            if (_tcs != null)
            {
                // Cancels a task still waiting from an earlier buy, so its caller does not wait
                // forever once _tcs points to the new purchase.
                _tcs.TrySetCanceled();
            }
            _tcs = new TaskCompletionSource<string>();

            try
            {
                if (IsInitialized())
                {
                    Product p = _storeController.products.WithID(productId);
                    if (p != null && p.availableToPurchase)
                    {
                        Debug.Log(String.Format("Purchasing product asychronously: '{0}' - '{1}'", p.definition.id, p.definition.storeSpecificId));
                        // The outcome arrives later through ProcessPurchase or OnPurchaseFailed,
                        // which complete the _tcs just created.
                        _storeController.InitiatePurchase(p);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                        // An unknown or unavailable product faults the task at once, without
                        // contacting the store.
                        _tcs.TrySetException
                        (
                            new GeneratedCommon.Api.ApplicationException
                            (
                                ApplicationErrorType.ServerRequestFailedWithMessage,
                                String.Format(TermDefinition.PurchaseDialog.ProductNotSaleErrorMessageFormat, productId),
                                null
                            )
                        );
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                    _tcs.TrySetException
                    (
                        new GeneratedCommon.Api.ApplicationException
                        (
                            ApplicationErrorType.NotInitialized,
                            TermDefinition.PurchaseDialog.InAppPurchaseNotInirializedErrorMessage,
                            null
                        )
                    );
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown while starting the purchase are turned into a faulted task
                // instead of propagating to the caller.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
                _tcs.TrySetException
                (
                    new GeneratedCommon.Api.ApplicationException
                    (
                        ApplicationErrorType.ServerRequestFailedWithMessage,
                        String.Format(TermDefinition.PurchaseDialog.UnexpectedPurchaseErrorMessageFormat, e),
                        null
                    )
                );
            }

            // The task may already be faulted here; otherwise it stays pending until a store
            // callback completes it.
            return _tcs.Task;
        }

        // Restore purchases previously made by this customer. 
        // Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP. 
        // For iOS and macOS versions of this program, your codes calls the platform-specific function. 
        // Apple's StoreKit will prompt the user to sign in with their Apple ID and calls our argument function with the results. 
        public void RestorePurchases()
        {
            // The RestoreTransactions callback only logs its result; restored purchases themselves
            // are delivered through ProcessPurchase.
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        // --- IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            // Storing these is what makes IsInitialized true for every instance.
            _storeController = controller;
            _storeExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The failure is only logged, so the controller stays null and each later buy fails
            // with NotInitialized.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            foreach (var p in _products)
            {
                // Matches by ordinal comparison against the registered product ids.
                if (string.Equals(args.purchasedProduct.definition.id, p.Id, StringComparison.Ordinal))
                {
                    Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", p.Id));
                    // The product is granted to the game model before the waiting task is
                    // completed.
                    OnPurchaseCompleted(p.Id);

                    if (_tcs != null)
                    {
                        // A null result means success; OnPurchaseFailed completes with a non-null
                        // message instead.
                        _tcs.TrySetResult(null);
                    }
                    // Complete tells Unity IAP the transaction is finished.
                    return PurchaseProcessingResult.Complete;
                }
            }

            Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

            if (_tcs != null)
            {
                _tcs.TrySetException
                (
                    new GeneratedCommon.Api.ApplicationException
                    (
                        ApplicationErrorType.ServerRequestFailedWithMessage,
                        String.Format(TermDefinition.PurchaseDialog.ProductNotFoundErrorMessageFormat, args.purchasedProduct.definition.id), null
                    )
                );
            }

            // Pending leaves an unrecognized transaction unfinished in the store instead of
            // completing it.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Parses the Unity product id back to the master id and records the purchase in the
        /// product model.
        /// </summary>
        private void OnPurchaseCompleted(string productId)
        {
            int id;
            if (!int.TryParse(productId, out id))
            {
                throw new GeneratedCommon.Api.ApplicationException
                (
                    ApplicationErrorType.ServerRequestFailedWithMessage,
                    String.Format(TermDefinition.PurchaseDialog.UnexpectedPurchaseErrorMessageFormat, productId),
                    null
                );
            }

            _game.ProductModel.Purchase(id);
        }

        /// <summary>
        /// A store-reported failure completes the task with a user-facing message rather than
        /// faulting it, so a user cancel also finishes the await normally.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            if (_tcs != null)
            {
                // Every switch branch overwrites this value; unlisted reasons get the
                // unknown-error text.
                string message = string.Empty;

                switch (failureReason)
                {
                    case PurchaseFailureReason.PurchasingUnavailable:
                        message = TermDefinition.PurchaseDialog.PurchasingUnavailableMessage;
                        break;
                    case PurchaseFailureReason.UserCancelled:
                        message = TermDefinition.PurchaseDialog.UserCancelledMessage;
                        break;
                    case PurchaseFailureReason.ExistingPurchasePending:
                        message = TermDefinition.PurchaseDialog.ExistingPurchasePendingMessage;
                        break;
                    case PurchaseFailureReason.ProductUnavailable:
                        message = TermDefinition.PurchaseDialog.ProductUnavailableMessage;
                        break;
                    case PurchaseFailureReason.SignatureInvalid:
                        message = TermDefinition.PurchaseDialog.SignatureInvalidMessage;
                        break;
                    case PurchaseFailureReason.PaymentDeclined:
                        message = TermDefinition.PurchaseDialog.PaymentDeclinedMessage;
                        break;
                    default:
                        message = TermDefinition.PurchaseDialog.UnknownPurchaseErrorMessage;
                        break;
                }

                _tcs.TrySetResult(message);
            }
        }

        /// <summary>
        /// Rebuilds _products from the masters. Products without platform ids are skipped, and each
        /// product gets one store-specific id per listed platform.
        /// </summary>
        public void CreateProducts(MasterRepository masters)
        {
            _products.Clear();

            foreach (var product in masters.Products)
            {
                if (product.ProductIds == null) continue;
                var ids = new IDs();
                foreach (var productId in product.ProductIds)
                {
                    // For example, an Android entry is added under "GooglePlay" and an iOS entry
                    // under "AppleAppStore".
                    ids.Add(productId.ItemId, productId.Platform.ToUnityPlatformName());
                }

                _products.Add(new BillingProduct(product.Id.ToString(), product.ProductType, ids));
            }
        }

        /// <summary>
        /// Returns null while the store is uninitialized or when the id is not known to the
        /// controller.
        /// </summary>
        private Product GetProduct(int productMasterId)
        {
            if (IsInitialized())
            {
                var productId = productMasterId.ToString();
                return _storeController.products.WithID(productId);
            }

            return null;
        }

        public string GetLocalizedPriceString(int productMasterId)
        {
            Product product = GetProduct(productMasterId);
            if (product == null)
            {
                // A dash is shown in place of a price when no store product is available.
                return "-";
            }

            return product.metadata.localizedPriceString;
        }
    }
}
