/*
 * Keeps the language setting in the option model and loads masters and save data for a language.
 * LoadMastersAsync layers an optional language-specific asset folder ahead of the root folder,
 * loads masters through the game model, and then runs a coroutine that loads save data. If that
 * load fails, the coroutine deletes the save data, shows an error dialog and retries until loading
 * succeeds. Initialize fills in a default language when none is stored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Inventories;
using WelneLio.Resource;
using WelneLio.Resource.Unity;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 言語設定を管理するクラス
    /// </summary>
    public class LocalizationManager
    {
        /// <summary>
        /// The base language's assets sit at the root path, so no language subfolder is added for
        /// it.
        /// </summary>
        const LanguageCode UniversalLanguageCode = LanguageCode.Japanese;

        string _resourcePath;
        ISerializerFactory _serializer;
        GameModel _game;

        OptionModel _optionModel;
        DialogGroup _dialogGroup;

        public LocalizationManager(GameModel game, DialogGroup dialogGroup, string resourcePath, ISerializerFactory serializer)
        {
            _game = game;
            _dialogGroup = dialogGroup;
            _optionModel = _game.OptionModel;
            _resourcePath = resourcePath;
            _serializer = serializer;

            // Stays false until Initialize finds a stored language or SaveLanguageCodeSetting
            // runs.
            IsLanguageSelected = false;
        }

        /// <summary>
        /// 現在の言語設定を復帰します。
        /// </summary>
        public LanguageCode LanguageCode { get { return _optionModel.LanguageCode; } }

        /// <summary>
        /// 現在の表記を復帰します。
        /// </summary>
        public string CurrentLanguageDisplayName { get { return _optionModel.GetLanguageDisplayName(LanguageCode); } }

        /// <summary>
        /// 言語が選択済みであるかを復帰します。
        /// </summary>
        public bool IsLanguageSelected { get; private set; }

        /// <summary>
        /// 言語マスタを復帰します
        /// </summary>
        public LanguageMaster[] LanguageMasters { get { return _game.Masters.Languages.ToArray(); } }

        public void Initialize()
        {
            // 未選択の場合は、デバイスの設定からデフォルトを推測して設定する
            IsLanguageSelected = _optionModel.LanguageCode != LanguageCode.Unknown;
            // A language filled in automatically here leaves IsLanguageSelected false, so callers
            // can still ask the user to choose.
            if (!IsLanguageSelected)
            {
                _optionModel.LanguageCode = DetectOSLanguageSetting();
                _optionModel.SaveClientConfig();
            }
        }

        LanguageCode DetectOSLanguageSetting()
        {
            // いまんとこ日本語だけ
            return LanguageCode.Japanese;
        }

        public Task LoadMastersAsync(LanguageCode languageCode, CancellationToken ct)
        {
            var resourceProviderGroup = new ResourceProviderGroup();
            if (languageCode != UniversalLanguageCode)
            {
                // For example, English adds "{root}/english", because the enum name is lowercased
                // to form the folder.
                ConditionalDebug.Log($"Language setting={languageCode}");
                resourceProviderGroup.Children.Add
                (
                    new AssetBundleResourceProvider
                    {
                        RootPath = $"{_resourcePath}/{languageCode.ToString().ToLower()}"
                    }
                );
            }

            // The root folder is always added, after any language folder.
            resourceProviderGroup.Children.Add
            (
                new AssetBundleResourceProvider
                {
                    RootPath = _resourcePath
                }
            );

            var resourceProvider = new RawDataResourceProvider(resourceProviderGroup);
            // Cancellation is checked only once, before loading starts, and yields a completed
            // task rather than a canceled one.
            if (ct.IsCancellationRequested) return Task.CompletedTask;

            // Save data is loaded only after the master load succeeds.
            return _game.LoadMastersAsync(resourceProvider, _serializer, ct)
                 .OnSuccessWithTask(() => TaskHelper.StartCoroutine(LoadSavedataIterator()));
        }

        public void SaveLanguageCodeSetting(LanguageCode code)
        {
            _optionModel.LanguageCode = code;
            _optionModel.SaveClientConfig();
            IsLanguageSelected = true;
        }

        /// <summary>
        /// 言語設定にもとづいた用語を返す
        /// </summary>
        public string GetTerm(string key)
        {
            var term = _game.Masters.GetTermDefinition(new Identity(key));
            // A key with no term definition yields an empty string rather than null.
            return term != null ? term.DisplayTerm : string.Empty;
        }

        IEnumerator LoadSavedataIterator()
        {
            while(true)
            {
                // The exception is captured into a variable because C# forbids yield return inside
                // a try block that has a catch clause.
                Exception error = null;
                try
                {
                    _game.LoadSyncResult();
                }
                catch(Exception e)
                {
                    error = e;
                }

                if(error != null)
                {
                    //セーブデータの読み込みに失敗したら最初からやり直してもらう
                    _game.DeleteSyncResult();

                    var message = TermDefinition.Common.SaveDataDamegedDesciption;
                    yield return _dialogGroup.ShowAsync(TermDefinition.Common.Error, message);
                }

                else
                {
                    break;
                }
            }
        }
    }
}
