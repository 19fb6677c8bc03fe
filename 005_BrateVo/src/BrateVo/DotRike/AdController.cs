using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.UI;
#if UNITY_ANDROID || UNITY_IOS
using GoogleMobileAds.Api;
using GoogleMobileAds;
#endif
using UnityEngine;
using UnityEngine.Purchasing;
using GeneratedCommon.Tasks;


/// <summary>
/// 広告表示管理クラス
/// </summary>
namespace BrateVo.DotRike
{
    public class AdController : UnityEngine.MonoBehaviour, AdfurikunMovieRewardUtility.IAdfurikunMovieRewardSrcObject
    {
        GoogleMobileAds.Api.AdRequest _adMobRequest;
#if UNITY_ANDROID || UNITY_IOS
        private BannerView _bannerView;
#endif
        private bool _isShowAdMobBanner;
        private InterstitialAd _interstitial;
        private TaskCompletionSource<bool> _interstitialTcs;
        private AdfurikunMovieRewardUtility _movieRewardUtility;
        private AdfurikunMovieInterstitialUtility _movieInterstitialUtility;

        [Header("UnityAds設定")]
        [Tooltip("GAME_ID (IOS)")]
        public const string UnityAdsIosGameId = "UNITY_ADS_IOS_GAME_ID";
        [Tooltip("GAME_ID (ANDROID)")]
        public const string UnityAdsAndroidGameId = "UNITY_ADS_ANDROID_GAME_ID";
        private static string _movieRewardId;
        private static string _movieInterstitialId;
        private string _movieRewardAdKey;
        private string _movieInterstitialAdKey;
        private bool _movieRewardFinisihed;
        private bool _movieInterstitialFinisihed;
        private TaskCompletionSource<bool> _movieRewardTcs;
        private TaskCompletionSource<bool> _moveInterstitialTcs;
        private AdfurikunMovieRewardUtility.ADF_MovieStatus _lastStatus;

        [Header("AdMob 広告設定")]
        [Tooltip("iOS用バナー広告ユニットID")]
		public string iOSBannerId = "ADMOB_IOS_BANNER_UNIT_ID";
        [Tooltip("Android用バナー広告ユニットID")]
        public string AndroidBannerId = "ADMOB_ANDROID_BANNER_UNIT_ID";
        [Tooltip("iOS用インタースティシャル広告ユニットID")]
        public string iOSInterstitialId = "ADMOB_IOS_INTERSTITIAL_UNIT_ID";
        [Tooltip("Android用インタースティシャル広告ユニットID")]
        public string AndroidInterstitialId = "ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
        [Tooltip("インタースティシャル広告読み込み失敗時のリトライ間隔（秒）")]
        public long InterstitialLoadRetryIntervalSeconds = 30;
        [Tooltip("インタースティシャル広告を何回に１回表示するか")]
        public int InterstitialFrequencyCap = 1;
        public string[] TestDeviceIds = new string[] { "TEST_DEVICE_ID" };
        private int _interstitialCount = -1;
		private Stopwatch _stopWatch = new Stopwatch();

        [Header("アドフリくん 広告設定")]
        [Tooltip("動画リワード広告枠ID")]
        public AdfurikunMovieRewardAdConfig MovieRewardConfig = new AdfurikunMovieRewardAdConfig { androidAppID = "ADFURIKUN_ANDROID_REWARD_APP_ID", iPhoneAppID = "ADFURIKUN_IOS_REWARD_APP_ID" };
        [Tooltip("動画インタースティシャル広告枠ID")]
        public AdfurikunMovieInterstitialAdConfig MovieInterstitialConfig = new AdfurikunMovieInterstitialAdConfig { androidAppID = "ADFURIKUN_ANDROID_INTERSTITIAL_APP_ID", iPhoneAppID = "ADFURIKUN_IOS_INTERSTITIAL_APP_ID" };

        /// <summary>
        ///　Initialisation
        /// </summary>
        private void Awake()
        {
	        #if UNITY_ANDROID || UNITY_IOS
            CreateAdMobRequest();
            RequestAdMobBanner();
            RequestAdMobInterstitial();
            #endif
        }

        private void Start()
        {
            InitializeAdfullyMovie();
            InitializeUnityAds();
        }

        /// <summary>
        /// AdMob広告リクエスト生成
        /// </summary>
        private void CreateAdMobRequest()
        {
            var builder = new GoogleMobileAds.Api.AdRequest.Builder();
            foreach (var id in TestDeviceIds)
                builder = builder.AddTestDevice(id);
            _adMobRequest = builder.Build();
        }

        /// <summary>
        /// AdMobのバナー広告読込
        /// </summary>
        private void RequestAdMobBanner()
        {
            string adUnitId = "unexpected_platform";
            #if UNITY_ANDROID
            adUnitId = AndroidBannerId;
            #elif UNITY_IPHONE
            adUnitId = iOSBannerId;
            #endif
            #if UNITY_ANDROID || UNITY_IOS
            if (_bannerView == null)
            {
                _bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            }
            _bannerView.OnAdLoaded += OnAdMobBannerLoaded;
            _bannerView.LoadAd(_adMobRequest);
            #endif
        }

        /// <summary>
        /// バナー広告の高さを計算
        /// </summary>
        /// <param name="dp">dp</param>
        private static int CalculateBannerHeight(int dp)
        {
            if (Screen.height <= 400 * dp)
            {
                // Banner
                return 32 * dp;
            }
            if (Screen.height <= 720 * dp)
            {
                // MediumRect
                return 50 * dp;
            }
            // LeaderBoard
            return 90 * dp;
        }

        /// <summary>
        /// バナー広告の位置を計算
        /// </summary>
        private static int CalculateBannerPositionDpY(int dp)
        {
            float bottomDp = Screen.height/2 + Screen.width*7.26f/9.0f - CalculateBannerHeight(dp)/2;
            return Mathf.RoundToInt(bottomDp/dp);
        }

        /// <summary>
        /// AdMobインタースティシャル広告の読込
        /// </summary>
        private void RequestAdMobInterstitial()
        {
            string adUnitId = "unexpected_platform";
            #if UNITY_ANDROID
            adUnitId = AndroidInterstitialId;
            #elif UNITY_IPHONE
            adUnitId = iOSInterstitialId;
            #endif
            _interstitial = new InterstitialAd(adUnitId);
            _interstitial.OnAdFailedToLoad += OnAdMobInterstitialLoadFailed;
            _interstitial.OnAdClosed += OnAdMobInterstitialClosed;
            _interstitial.LoadAd(_adMobRequest);
        }

        /// <summary>
        /// テストデバイスを追加
        /// </summary>
        private void AddTestDevice()
        {
            try
            {
                AndroidJavaObject ca = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject resolver = ca.Call<AndroidJavaObject>("getContentResolver");
                AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
                string android_id = secure.CallStatic<string>("getString", resolver, "android_id");
                string deviceId = MD5(android_id).ToUpper();
                ConditionalDebug.Log(string.Format("============= This device ID={0}, AndroidID={1}", deviceId, android_id));
                AddDeviceId(deviceId);
            }
            catch (Exception)
            {
            }
        }

        private void AddDeviceId(string id)
        {
            if (!TestDeviceIds.Contains(id))
            {
                TestDeviceIds = TestDeviceIds.ToList().Concat(id.Singleton()).ToArray();
            }
        }

        private string MD5(string source)
        {
            var md5 = System.Security.Cryptography.MD5.Create();
            var bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));
            md5.Clear();

            return System.BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        private void OnAdMobBannerLoaded(object sender, EventArgs e)
        {
            _bannerView.OnAdLoaded -= OnAdMobBannerLoaded;
            if (!_isShowAdMobBanner)
                HideAdMobBanner();
        }
            
        /// <summary>
        /// AdMobバナー広告の表示
        /// </summary>
        public void ShowAdMobBanner()
        {
            #if UNITY_ANDROID || UNITY_IOS
            if (_bannerView == null)
                return;
            
            _bannerView.Show();
            _isShowAdMobBanner = true;
            #endif
        }

        /// <summary>
        /// AdMobバナー広告の非表示
        /// </summary>
        public void HideAdMobBanner()
        {
            #if UNITY_ANDROID || UNITY_IOS
            if (_bannerView == null)
                return;
            
            _bannerView.Hide();
            _isShowAdMobBanner = false;
            #endif
        }

        /// <summary>
        /// AdMobインタースティシャル広告の表示完了、あるいはスキップまで待機
        /// </summary>
        public Task<bool> ShowAdMobInterstitialAsync(CancellationToken ct)
        {
            #if UNITY_ANDROID || UNITY_IOS
            if (_interstitial == null || !_interstitial.IsLoaded())
            {
                return Task.FromResult(false);
            }
            _interstitialCount = (_interstitialCount+1)%InterstitialFrequencyCap;
            if (_interstitialCount == 0)
            {
                _interstitialTcs = new TaskCompletionSource<bool>();
                ct.Register(_interstitialTcs);
                _interstitial.Show();
                return _interstitialTcs.Task;
            }
            #endif
            return Task.FromResult(true);
        }

        /// <summary>
        /// AdMobインタースティシャル広告の読込失敗時
        /// </summary>
        private void OnAdMobInterstitialLoadFailed(object sender, AdFailedToLoadEventArgs e)
        {
            #if UNITY_ANDROID || UNITY_IOS
            ConditionalDebug.Log(string.Format("AdMob interstitial ad load error:{0}", e.Message));
            StartCoroutine(AdMobLoadRetryIterator());
            #endif
        }

        /// <summary>
        /// AdMobインタースティシャル広点の読込リトライ
        /// </summary>
        private IEnumerator AdMobLoadRetryIterator()
        {
            while (true)
            {
                yield return new WaitForSeconds(InterstitialLoadRetryIntervalSeconds);
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    if (_interstitial != null)
                    {
                        _interstitial.Destroy();
                    }
                    RequestAdMobInterstitial();
                    break;
                }
            }
        }

        /// <summary>
        /// AdMobインタースティシャル広告が閉じられた時に呼び出されます。
        /// </summary>
        private void OnAdMobInterstitialClosed(object sender, EventArgs e)
        {
            if (_interstitialTcs != null)
                _interstitialTcs.TrySetResult(true);
            if (_interstitial != null)
            {
                _interstitial.Destroy();
            }
            RequestAdMobInterstitial();
        }

        #region ADFULLY動画リワード広告

        public bool IsMovieRewardReady
        {
            get
            {
                return IsUnityAdsReady || IsAdfullyMovieRewardReady;
            }
        }

        public Task<bool> ShowMovieRewardAsync(CancellationToken ct)
        {
            return ShowUnityAdsMovieRewardAsync(ct)
                .OnSuccessWithTask(
                    r => r
                    ? Task.FromResult(true)
                    : ShowAdfullyMovieRewardAsync(ct)
                );
        }

        #region ADFULLY

        private void InitializeAdfullyMovie()
        {
            #if UNITY_ANDROID
            _movieRewardId = MovieRewardConfig.androidAppID;
            _movieInterstitialId = MovieInterstitialConfig.androidAppID;
            #elif UNITY_IOS || UNITY_IPHONE
            _movieRewardId = MovieRewardConfig.iPhoneAppID;
            _movieInterstitialId = MovieInterstitialConfig.iPhoneAppID;
            #endif
            _movieRewardUtility = AdfurikunMovieRewardUtility.instance;
            _movieInterstitialUtility = AdfurikunMovieInterstitialUtility.instance;
            _movieRewardUtility.setMovieRewardSrcObject (this, _movieRewardId);
            _movieInterstitialUtility.setMovieInterstitialSrcObject(gameObject, _movieInterstitialId);
            _movieRewardUtility.initializeMovieReward (_movieRewardId);
            _movieInterstitialUtility.initializeMovieInterstitial(_movieInterstitialId);
        }

        private bool IsAdfullyMovieRewardReady
        {
            get
            {
                return _movieRewardUtility != null && _movieRewardUtility.isPreparedMovieReward(_movieRewardId);
            }
        }

        /// <summary>
        /// ADFULLY動画リワード広告の終了まで待機
        /// </summary>
        private Task<bool> ShowAdfullyMovieRewardAsync(CancellationToken ct)
        {
            if (_movieRewardUtility != null)
            {
                _movieRewardFinisihed = false;
                if (!_movieRewardUtility.isPreparedMovieReward(_movieRewardId))
                {
                    return Task.FromResult(false);
                }
                _movieRewardTcs = new TaskCompletionSource<bool>();
                ct.Register(_movieRewardTcs);
                _stopWatch.Reset();
                _stopWatch.Start();
                _lastStatus = AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH_PLAY;
                _movieRewardUtility.playMovieReward(_movieRewardId);
                var cts = new CancellationTokenSource();
                Task
                    .Delay(32000, cts.Token)
                    .OnSuccess(() => {
                        if (_lastStatus == AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH_PLAY)
                        {
                            _movieRewardTcs.TrySetResult(false);
                        }
                    })
                    .FireAndForget();
                _movieRewardTcs.Task.Then(_ => cts.Cancel());
                return _movieRewardTcs.Task;
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// ADFULLY動画リワード広告の再生結果コールバック
        /// </summary>
        /// <param name="args">引数（リストの先頭が状態列挙）</param>
        public void MovieRewardCallback(ArrayList args)
        {
            _lastStatus = (AdfurikunMovieRewardUtility.ADF_MovieStatus)args [0];
            ConditionalDebug.Log(string.Format("---------ADFULLY Movie reward ad status={0}", Enum.GetName(typeof(AdfurikunMovieRewardUtility.ADF_MovieStatus), _lastStatus)));
            switch (_lastStatus)
            {
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.START_PLAY:
                    _movieRewardAdKey = args [2] as string;
                    _movieRewardFinisihed = false;
                    break;
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH_READYFORREWARD:
                    _movieRewardFinisihed = true;
                    break;
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE_FINISH:
                    _stopWatch.Stop();
                    var totalSeconds = (float)_stopWatch.Elapsed.TotalSeconds;
                    if (totalSeconds < 3)//3秒以内の異常終了を見分ける
                    {
                        _stopWatch.Start();
                        if (_movieRewardTcs != null)
                            _movieRewardTcs.TrySetResult(false);
                        break;
                    }
                    if (_movieRewardTcs != null)
                        _movieRewardTcs.TrySetResult(_movieRewardFinisihed);
                    break;
                case AdfurikunMovieRewardUtility.ADF_MovieStatus.ERROR_PLAY:
                    ConditionalDebug.Log(string.Format("Movie reward playing  failed, ad network={0}", _movieRewardAdKey));
                    if (_movieRewardTcs != null)
                        _movieRewardTcs.TrySetResult(false);
                    break;
                default:
                    break;
            }
        }

        private bool IsMovieInterstitialReady
        {
            get
            {
                return _movieInterstitialUtility != null && _movieInterstitialUtility.isPreparedMovieInterstitial(_movieInterstitialId);
            }
        }

        /// <summary>
        /// ADFULLY動画インタースティシャル広告の終了まで待機
        /// </summary>
        private Task<bool> ShowAdfullyMovieInterstitialAsync(CancellationToken ct)
        {
            if (_movieRewardUtility != null)
            {
                _movieInterstitialFinisihed = false;
                if (!_movieInterstitialUtility.isPreparedMovieInterstitial(_movieInterstitialId))
                {
                    return Task.FromResult(false);
                }
                _moveInterstitialTcs = new TaskCompletionSource<bool>();
                ct.Register(_moveInterstitialTcs);
                _movieInterstitialUtility.playMovieInterstitial(_movieInterstitialId);
                return _moveInterstitialTcs.Task;
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// ADFULLY動画広告の再生結果コールバック
        /// </summary>
        /// <param name="args">引数（リストの先頭が状態列挙）</param>
        public void MovieInterstitialCallback(ArrayList args)
        {
            var status = (AdfurikunMovieInterstitialUtility.ADF_MovieStatus)args [0];
            ConditionalDebug.Log(string.Format("ADFULLY Movie interstitial ad status={0}", Enum.GetName(typeof(AdfurikunMovieInterstitialUtility.ADF_MovieStatus), status)));
            switch (status)
            {
                case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.START_PLAY:
                    _movieInterstitialAdKey = args [2] as string;
                    break;
                case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FINISH_READYFORREWARD:
                    _movieInterstitialFinisihed = true;
                    break;
                case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.CLOSE_FINISH:
                    if (_moveInterstitialTcs != null)
                        _moveInterstitialTcs.TrySetResult(_movieInterstitialFinisihed);
                    break;
                case AdfurikunMovieInterstitialUtility.ADF_MovieStatus.ERROR_PLAY:
                    ConditionalDebug.Log(string.Format("Movie interstitial playing  failed, ad network={0}", _movieInterstitialAdKey));
                    if (_moveInterstitialTcs != null)
                        _moveInterstitialTcs.TrySetResult(false);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region UnityAds

        /// <summary>
        /// Initialize unity ads
        /// </summary>
        private void InitializeUnityAds()
        {
        }

        private bool IsUnityAdsReady
        {
            get { return false; }
        }

        /// <summary>
        /// UnityAdsの動画リワード広告の終了まで待機
        /// </summary>
        private Task<bool> ShowUnityAdsMovieRewardAsync(CancellationToken ct)
        {
            ConditionalDebug.Log("@@@ShowUnityAdsMovieRewardAsync 0000");
	        if (!IsUnityAdsReady)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(false);
        }

        #endregion

        #endregion

    }
}
