/*
 * Shows one message history entry as non-clickable text from a DungeonMessageHistoryContentModel.
 * It updates on a data-context change, on a Message notice, and once at start if a model is
 * already set.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonMessageHistoryContentModel))]
    public class DungeonMessageHistoryContent : CommonView, IDataContextType
    {
        [SerializeField]
        private Text _messageText;
        
        private void OnStart()
        {
            DataContextChanged.Subscribe(_ =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetMessage(ViewModel?.Message);
            });
            
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Message):
                        SetMessage(ViewModel?.Message);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetMessage(ViewModel?.Message);
            }
        }
        
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
        
        /// <summary>
        /// A model of another type throws InvalidCastException; a null context gives null, and the
        /// handlers then skip the update.
        /// </summary>
        public DungeonMessageHistoryContentModel ViewModel => (DungeonMessageHistoryContentModel)DataContext;

        System.Type IDataContextType.DataContextType => typeof(DungeonMessageHistoryContentModel);
        
        private void SetMessage(string value)
        { 
            _messageText.text = value;
        }
    }
}
