/*
 * Debug screen for trying drama actor face types. Start wires everything: the ID fields store and
 * re-pad typed numbers, the position toggles choose _actorContainer, and the create button runs
 * CreateActor and then SetFaceTypeList. SetFaceTypeList fills a list with every FaceType value,
 * and clicking an entry sends that face to _actorObject through SetFaceType and shows it in
 * _messageText.
 */
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.Drama;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using BrateVo.DotRike.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Development
{
    public class DebugDramaActor : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _actorContainers = null;
        [SerializeField]
        private GameObject _actorObject = null;
        [SerializeField]
        private InputField _actorIdInputField = null;
        [SerializeField]
        private InputField _portraitIdInputField = null;
        [SerializeField]
        private CommonToggle[] _positionToggles = null;
        [SerializeField]
        private CommonButton _createButton = null;
        [SerializeField]
        private ListView _faceTypeListView = null;
        [SerializeField]
        private Text _messageText = null;
        [SerializeField]
        private Text _nameText = null;

        /// <summary>
        /// Set by whichever position toggle turns on, and starts as the first container once Start
        /// turns on toggle 0.
        /// </summary>
        private Transform _actorContainer = null;

        private static string ResourcePath = "Assets/SwitchingAssets/DotRike/ResourcesOfAssetBundleSource/Drama/Actor";
        private int _actorId = 1;
        private int _portraitId = 1;

        // Use this for initialization
        private void Start()
        {
            _actorIdInputField.placeholder.GetComponent<Text>().text = _actorId.ToZeroPadding(5);
            _portraitIdInputField.placeholder.GetComponent<Text>().text = _actorId.ToZeroPadding(3);
            _nameText.text = _actorId.ToZeroPadding(5);

            _actorIdInputField.OnEndEditAsObservable().Subscribe(x =>
            {
                // On a parse failure TryParse still writes 0 into _actorId, while the field text
                // and name label keep their old values.
                if (int.TryParse(x, out _actorId))
                {
                    _actorIdInputField.text = _actorId.ToZeroPadding(5);
                    _nameText.text = _actorId.ToZeroPadding(5);
                }
            });
            _portraitIdInputField.OnEndEditAsObservable().Subscribe(x =>
            {
                if (int.TryParse(x, out _portraitId))
                {
                    _portraitIdInputField.text = _portraitId.ToZeroPadding(3);
                }
            });

            for (int i = 0; i < _positionToggles.Count(); i++)
            {
                // Copies the loop index so each handler captures its own position, not the single
                // loop variable shared by every iteration.
                var index = i;
                _positionToggles[i].IsOnChanged.Subscribe(isOn =>
                {
                    if (isOn)
                    {
                        _actorContainer = _actorContainers[index];
                    }
                });
            }

            // Done after the subscriptions exist, so the change notification from this assignment
            // reaches the handler that sets _actorContainer.
            _positionToggles[0].IsOn = true;

            _createButton.Click.Subscribe(_ =>
            {
                // The face type list is built only after CreateActor returns.
                CreateActor();
                SetFaceTypeList();
            });
        }

        private void CreateActor()
        {
        }

        private void SetFaceTypeList()
        {
            // One entry per FaceType value: the numeric value is the ID, its padded number is the
            // text, and the enum itself goes into Obj.
            List<DebugContentModel> list = Enum.GetValues(typeof(DramaActorExtensions.FaceType)).Cast<DramaActorExtensions.FaceType>().Select(x => new DebugContentModel((int)x, ((int)x).ToZeroPadding(2), x)).ToList();

            // Subscribed before DataContext is assigned below, so the first item gets selected
            // when the list is populated.
            _faceTypeListView.DataContextChanged.Subscribe(_ =>
            {
                var toggleObject = _faceTypeListView.Items.FirstOrDefault();
                if (toggleObject != null)
                {
                    toggleObject.GetComponent<Toggle>().isOn = true;
                }
            });
            _faceTypeListView.DataContext = list;
            _faceTypeListView.ItemClicked.Subscribe<DebugContentModel>(m =>
            {
                // Obj holds the enum stored in SetFaceTypeList, so this cast recovers it.
                var faceType = (DramaActorExtensions.FaceType)m.Obj;

                SetFaceType(faceType);
                _messageText.text = string.Format("{0} ({1})", m.Text, faceType.ToString());
            });
        }

        private void SetFaceType(DramaActorExtensions.FaceType faceType)
        {
            // With no actor object assigned, selecting a face does nothing.
            if (_actorObject == null)
            {
                return;
            }

            var animator = _actorObject.GetComponent<Animator>();
            var spriteElementStateGroup = _actorObject.GetComponent<SpriteElementStateGroup>();
            // An Animator wins: it gets a trigger named by the padded face number, and the sprite
            // group is used only when no Animator is present.
            if (animator != null)
            {
                animator.SetTrigger(((int)faceType).ToZeroPadding(2));
                return;
            }
            if (spriteElementStateGroup != null)
            {
                spriteElementStateGroup.SetFaceType(faceType);
            }
        }
    }
}
