/*
 * A memories menu entry showing a label, an optional progress count and, on Android only, an icon
 * chosen by the entry's MemoriesDialogResult. On start it subscribes to data-context changes and
 * to notifications for Label, MemoriesDialogResult and Progress, then applies the current model
 * once. Clicks on the inner button are forwarded as this view's click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
	[DataContextType(typeof(MemoriesContentModel))]
	public class MemoriesContent : CommonView, IDataContextType
	{
		#region IDataContextType interface

		Type IDataContextType.DataContextType
		{
			get { return typeof(MemoriesContentModel); }
		}

		#endregion

		#region Prperties

		public MemoriesContentModel ViewModel
		{
			get { return (MemoriesContentModel)DataContext; }
		}

		#endregion

		#region Fields

		[SerializeField]
		private CommonButton _contentButton;
		[SerializeField]
		private Text _labelText;
		[SerializeField]
		private Image _iconImage;
		[SerializeField]
		private Sprite[] _iconSprites;
		[SerializeField]
		private GameObject _progressGroup;
		[SerializeField]
		private Text _progressText;

		#endregion



		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;

				SetLabel(ViewModel?.Label);
				SetMemoriesDialogResult(ViewModel?.MemoriesDialogResult ?? default(MemoriesDialogResult));
				SetProgress(ViewModel?.Progress);

			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
				case ("Label"):
					SetLabel(ViewModel?.Label);
					break;
				case ("MemoriesDialogResult"):
					SetMemoriesDialogResult(ViewModel?.MemoriesDialogResult ?? default(MemoriesDialogResult));
					break;
				case ("Progress"):
					SetProgress(ViewModel?.Progress);
					break;
				}
			});

			if (ViewModel != null)
			{
				SetLabel(ViewModel?.Label);
				SetMemoriesDialogResult(ViewModel?.MemoriesDialogResult ?? default(MemoriesDialogResult));
				SetProgress(ViewModel?.Progress);
			}
		}

		#region CommonView

	    protected override void StartInternal()
	    {
	        base.StartInternal();
	        OnStart();

			Disposables.Add(_contentButton.Click.Subscribe(() =>
			{
				_Click.OnNext(this);
			}));
	    }

	    #endregion

		void SetLabel(string value)
		{
			_labelText.text = value;
		}

		void SetProgress(Fraction<int> value)
		{
			// A null progress, as for entries built without one, hides the whole progress group;
			// otherwise the fraction's formatted text is shown.
			if (value != null)
			{
				_progressText.text = value.Format();
				_progressGroup.SetActive(true);
			}
			else
			{
				_progressGroup.SetActive(false);
			}
		}

		void SetMemoriesDialogResult(MemoriesDialogResult value)
		{
			// SetSprite receives the sprite array together with the enum value's name as text. On
			// every other platform the icon object is deactivated and _iconSprites is left unused.
			if (Application.platform == RuntimePlatform.Android)
			{
				_iconImage.SetSprite(_iconSprites, value.ToString());
			}
			else
			{
				_iconImage.gameObject.SetActive(false);
			}
		}

	}
}
