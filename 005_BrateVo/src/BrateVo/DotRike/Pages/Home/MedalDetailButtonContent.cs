/*
 * A list entry that either offers an ad or shows it as already watched, driven by the bound
 * model's IsWatched flag. On start it subscribes to data-context changes and to IsWatched
 * notifications, then applies the current state once. A click on the inner button is forwarded as
 * this view's own click event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(MedalDetailButtonContentModel))]
	public class MedalDetailButtonContent : CommonView, IDataContextType
	{
		#region IDataContextType interface

		Type IDataContextType.DataContextType
		{
			get { return typeof(MedalDetailButtonContentModel); }
		}

		#endregion

		#region Prperties

		public MedalDetailButtonContentModel ViewModel
		{
			get { return (MedalDetailButtonContentModel)DataContext; }
		}

		#endregion

		#region Fields

		[SerializeField]
		private CommonButton _contentButton;
		[SerializeField]
		private Animator _iconAimator;
		[SerializeField]
		private Text _buttonLabelText;
		[SerializeField]
		private Image _watchedImage;
		#endregion

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;

				SetIsWatched(ViewModel?.IsWatched ?? false);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch(value.EventArgs.PropertyName)
				{
				case ("IsWatched"):
					SetIsWatched(ViewModel?.IsWatched ?? false);
					break;
				}
			});

			if (ViewModel != null)
			{
				SetIsWatched(ViewModel?.IsWatched ?? false);
			}
		}

		#region CommonView

	    protected override void StartInternal()
	    {
	        base.StartInternal();
	        OnStart();

			_buttonLabelText.text = TermDefinition.MedalDetailButtonContent.Watch;

			Disposables.Add(_contentButton.Click.Subscribe(_ =>
			{
				_Click.OnNext(this);
			}));
	    }

	    #endregion

		/// <summary>
		/// A watched entry shows the watched image, hides the animated icon and disables the
		/// button; an unwatched entry does the reverse.
		/// </summary>
		void SetIsWatched(bool value)
		{
			_watchedImage.gameObject.SetActive(value);
			_iconAimator.gameObject.SetActive(!value);
			_contentButton.Interactable = !value;
			if (!value)
			{
				// Each time an entry is set to unwatched, its animator gets a fresh random
				// "offset" from 0 to 1, so entries built together need not share one value.
				_iconAimator.SetFloat("offset", UnityEngine.Random.Range(0, 1.0f));
			}
		}

	}
}
