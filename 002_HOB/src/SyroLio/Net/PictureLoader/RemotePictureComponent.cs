using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.Net.PictureLoader
{
	/// <summary>
	/// Компонент картинки из интернета.
	/// </summary>
	[RequireComponent(typeof (RawImage))]
	public class RemotePictureComponent : MGComponent
	{
		[SerializeField]
		private Texture2D _defaultPicture;

		public RawImage Image
		{
			get
			{
				return _rawImage ?? (_rawImage = GetComponent<RawImage>());
			}
		}
		private RawImage _rawImage;

		/// <summary>
		/// Данные загружаемой картинки.
		/// </summary>
		public LoadablePictureData _loadablePictureData;

		protected override void OnDestroy()
		{
			base.OnDestroy();

			SetUnusedData();
		}

		/// <summary>
		/// Загружает картинку из интернета.
		/// </summary>
		/// <param name="pictureUrl">URL картинки.</param>
		/// <param name="size">Высота/ширина картинки.</param>
		public void LoadPicture(string pictureUrl, int size)
		{
			LoadPicture(pictureUrl, size, size);
		}

		/// <summary>
		/// Загружает картинку из интернета.
		/// </summary>
		/// <param name="pictureUrl">URL картинки.</param>
		/// <param name="height">Высота.</param>
		/// <param name="width">Ширина.</param>
		public void LoadPicture(string pictureUrl, int height, int width)
		{
			if (_loadablePictureData != null && _loadablePictureData.PictureURL == pictureUrl)
				return;

			SetUnusedData();
			_loadablePictureData = MonoSingleton<PictureLoaderController>.Instance.LoadPicture(this, pictureUrl, height, width);
		}

		public void LoadDefaultPicture()
		{
			SetUnusedData();
			if (null != _defaultPicture)
			{
				Image.texture = _defaultPicture;
			}
		}

		private void SetUnusedData()
		{
			if (_loadablePictureData != null)
			{
				_loadablePictureData.IsUnused = true;
				_loadablePictureData = null;
			}
		}
	}
}
