using System;
using System.IO;
using System.Linq;

namespace SyroLio.Net.PictureLoader
{
	/// <summary>
	/// Структура данных, описывающая загружаемую картинку:
	/// * RemotePictureComponent - лоадер, посылающий текущую команду;
	/// * Height, Width - требуемый размер картинки, для правильного мэшинга;
	/// * PictureURL - полный URL;
	/// * FileName - имя файла в директории кеша (без директории);
	/// * IsUnused - флаг признака того, что картинка более не нужна и ее можно переиспользовать
	///   для последующих загрузок.
	/// </summary>
	[Serializable]
	public sealed class LoadablePictureData
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public LoadablePictureData(string pictureUrl, RemotePictureComponent remotePictureComponent, int height, int width)
		{
			FileName = Enumerable.Aggregate(Path.GetInvalidFileNameChars(), pictureUrl,
				delegate (string current, char c)
				{
					return current.Replace(c.ToString(), string.Empty);
				});

			PictureURL = pictureUrl;
			RemotePictureComponent = remotePictureComponent;
			Height = height;
			Width = width;
		}

		/// <summary>
		/// Полное имя файла.
		/// </summary>
		public string FileName;
		/// <summary>
		/// Ссылка на лоадер.
		/// </summary>
		public RemotePictureComponent RemotePictureComponent;
		/// <summary>
		/// Высота загруженной картинки.
		/// </summary>
		public int Height;
		/// <summary>
		/// Ширина загруженной картинки.
		/// </summary>
		public int Width;
		/// <summary>
		/// URL картинки.
		/// </summary>
		public string PictureURL;
		/// <summary>
		/// Признак того, что картинка более не нужна и может быть переиспользована.
		/// </summary>
		public bool IsUnused;
	}
}
