/*
 * Loads pictures for RemotePictureComponent objects, showing each component's default picture at
 * once and replacing it when the image is ready. Downloads run on BackgroundWorker threads and are
 * saved as files under the persistent data folder. The main thread later reads those files into
 * Texture2D objects kept in Textures by file name. Each scheduled update moves finished downloads
 * to the local queue, drops unwanted records, cancels expired or unwanted downloads, loads at most
 * one local picture and starts downloads up to the concurrency limit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Linq;
using UnityEngine;
using SyroLio.Core;

namespace SyroLio.Net.PictureLoader
{
	//=================================
	// Other classes
	//=================================
	
	[Serializable]
	public sealed class RemoteLoadablePictureData
	{
		/// <summary>
		/// UTC deadline, creation time plus kRemoteLoadingExpirationTime seconds, after which
		/// CancelExpiredOrUnusedWorkers abandons the download.
		/// </summary>
		public DateTime ExpirationTime;
		public BackgroundWorker Loader;
		public LoadablePictureData LoadablePictureData;
		/// <summary>
		/// The only signal a worker gives back; ProcessRemoteLoadedPictures reads it on the main
		/// thread.
		/// </summary>
		public bool IsLoaded;
		
		public RemoteLoadablePictureData(BackgroundWorker loader, LoadablePictureData loadablePictureData, DateTime expirationTime)
		{
			Loader = loader;
			LoadablePictureData = loadablePictureData;
			IsLoaded = false;
			ExpirationTime= expirationTime;
		}
	}
	
	public sealed class PictureLoaderController : MonoSingleton<PictureLoaderController>
	{
		public Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();
		/// <summary>
		/// Taken from the end, so direct requests load newest first, while finished downloads are
		/// inserted at the front and load after them.
		/// </summary>
		private List<LoadablePictureData> _localLoadingQueue = new List<LoadablePictureData>();
		private List<RemoteLoadablePictureData> _remoteLoadingList = new List<RemoteLoadablePictureData>();
		/// <summary>
		/// Requests waiting for a download; taken from the end, so the newest request starts first.
		/// </summary>
		private List<LoadablePictureData> _remoteLoadingStack = new List<LoadablePictureData>();
		private const string kPictureFolderName = "LoadedPictures";
		private const int kRemoteLoadingExpirationTime = 5;
		private const int kMaxConcurrentLoaders = 5;
		private const int kTextureCountBeforeUnload = 20;
		private string _pictureFolderLocation;
		private bool _wasInit = false;
		private int _textureCount = 0;
		
		//=============== Getters/Setters ===============
		private string PictureFolderLocation
		{
			get
			{
				if (string.IsNullOrEmpty(_pictureFolderLocation))
					_pictureFolderLocation = Path.Combine(Application.persistentDataPath, kPictureFolderName);
				return _pictureFolderLocation;
			}
		}
		
		//=============== Public methods ===============
		protected override void OnStart()
		{
			base.OnStart();
			ScheduleUpdate(0.05f, true);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			UnscheduleUpdate();
			foreach (var pictureInLoading in _remoteLoadingList)
			{
				// CancelAsync only sets CancellationPending: a running download still finishes,
				// but DownloadAndSaveImage then writes no file.
				pictureInLoading.Loader.CancelAsync();
			}
		}
		
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			
			// Trimming runs before the one local load so dropped components are skipped, and
			// cancelling runs before starting so freed slots and requeued requests are used in the
			// same update.
			ProcessRemoteLoadedPictures();
			
			TrimUnusedData();
			CancelExpiredOrUnusedWorkers();
			
			StartLocalLoading();
			StartRemoteLoading();
		}
		
		public LoadablePictureData LoadPicture(RemotePictureComponent pictureComponent, string pictureUrl,
		                                       int height, int width)
		{
			// The first request creates the picture folder or empties it, so files from an earlier
			// run are never reused.
			if (!_wasInit)
				InitLoader();
			
			// Start by loading default picture
			pictureComponent.LoadDefaultPicture();
			
			var data = new LoadablePictureData(pictureUrl, pictureComponent, height, width);
			
			// If this picture has been loaded before, its local version can be used
			if (File.Exists(GetPicturePath(data.FileName)))
			{
				_localLoadingQueue.Add(data);
			}
			else
			{
				_remoteLoadingStack.Add(data);
			}
			// The returned object is the same one held in the queues, so its IsUnused and
			// RemotePictureComponent state is what the update loop checks.
			return data;
		}
		
		//=============== Private methods ===============
		private void ClearPicturesFolder()
		{
			Textures = new Dictionary<string, Texture2D>();
			var directoryInfo = new DirectoryInfo(PictureFolderLocation);
			foreach (FileInfo file in directoryInfo.GetFiles())
			{
				file.Delete();
			}
		}
		
		private void InitLoader()
		{
			if (!Directory.Exists(PictureFolderLocation))
				Directory.CreateDirectory(PictureFolderLocation);
			else
				ClearPicturesFolder();
			_wasInit = true;
		}
		
		private void ProcessRemoteLoadedPictures()
		{
			var loadedRemotePictures = _remoteLoadingList.Where(data => data.IsLoaded).ToList();
			var loadedPicturesCount = loadedRemotePictures.Count;
			// Walking backwards and inserting each at index 0 keeps snapshot order at the front:
			// loaded [X, Y] gives [X, Y, ...], which StartLocalLoading reaches last.
			for (var i = loadedPicturesCount - 1; i >= 0; i--)
			{
				_remoteLoadingList.Remove(loadedRemotePictures[i]);
				_localLoadingQueue.Insert(0, loadedRemotePictures[i].LoadablePictureData);
			}
		}
		
		private void StartLocalLoading()
		{
			if (_localLoadingQueue.Count == 0)
				return;
			var data = _localLoadingQueue.Last();
			_localLoadingQueue.Remove(data);
			LoadLocalPicture(data);
		}
		
		private void StartRemoteLoading()
		{
			if (_remoteLoadingStack.Count == 0)
				return;
			// Caclulate how many loaders should be started
			var loadersCountLimit = kMaxConcurrentLoaders - _remoteLoadingList.Count;
			var loadersCount = Math.Min(loadersCountLimit, _remoteLoadingStack.Count);
			for (var i = 0; i < loadersCount; i++)
			{
				var data = _remoteLoadingStack.Last();
				_remoteLoadingStack.Remove(data);
				LoadRemotePicture(data);
			}
		}
		
		private void TrimUnusedData()
		{
			_localLoadingQueue = _localLoadingQueue.Where(d => !d.IsUnused && 
				null != d.RemotePictureComponent).ToList();
		}
		
		private void CancelExpiredOrUnusedWorkers()
		{
			var workersCount = _remoteLoadingList.Count;
			for (var i = workersCount - 1; i >= 0; i--)
			{
				var remoteData = _remoteLoadingList[i];
				if (DateTime.UtcNow >= remoteData.ExpirationTime || remoteData.LoadablePictureData.IsUnused ||
				    null == remoteData.LoadablePictureData.RemotePictureComponent)
				{
					CancelWorker(remoteData.Loader);
					_remoteLoadingList.Remove(remoteData);
					// An expired request that is still wanted goes back on the stack and later
					// gets a new worker and deadline; an unwanted one is dropped.
					if (!remoteData.LoadablePictureData.IsUnused &&
					    null != remoteData.LoadablePictureData.RemotePictureComponent)
					{
						_remoteLoadingStack.Add(remoteData.LoadablePictureData);
					}
				}
			}
		}

		//=============== Remote loading methods ===============
		private string GetPicturePath(string pictureName)
		{
			// The extension is always .png: FileName abc gives abc.png inside the picture folder.
			return Path.Combine(PictureFolderLocation, pictureName) + ".png";
		}
		
		private void LoadLocalPicture(LoadablePictureData loadablePictureData)
		{
			var localPicturePath = GetPicturePath(loadablePictureData.FileName); 
			if (null == loadablePictureData.RemotePictureComponent)
				return;
			if (!File.Exists(localPicturePath))
			{
				loadablePictureData.RemotePictureComponent.LoadDefaultPicture();
				return;
			}
			var data = File.ReadAllBytes(localPicturePath);
			// LoadImage replaces these dimensions with the image file's own size.
			var texture = new Texture2D(loadablePictureData.Width, loadablePictureData.Height,
					TextureFormat.ARGB32, false);
			if (!Textures.ContainsKey(loadablePictureData.FileName))
			{
				Textures.Add(loadablePictureData.FileName, texture);
			}
			else
				Textures[loadablePictureData.FileName] = texture;
			
			texture.LoadImage(data);
			// A texture whose JPG encoding is exactly 678 bytes is kept in Textures but not shown,
			// so the component keeps its default picture.
			if (texture.EncodeToJPG().Length != 678)
				loadablePictureData.RemotePictureComponent.Image.texture = texture;
			
			_textureCount++;
			// The 20th texture since the last unload triggers Resources.UnloadUnusedAssets and
			// resets the count to 0.
			if (_textureCount >= kTextureCountBeforeUnload)
			{
				_textureCount = 0;
				Resources.UnloadUnusedAssets();
			}
		}
		
		private void LoadRemotePicture(LoadablePictureData loadablePictureData)
		{
			var worker = new BackgroundWorker();
			var workerData = new RemoteLoadablePictureData(worker, loadablePictureData,
				DateTime.UtcNow.AddSeconds(kRemoteLoadingExpirationTime));
			worker.DoWork += OnDoWork;
			worker.RunWorkerCompleted += OnRunWorkerCompleted;
			worker.WorkerSupportsCancellation = true;
			// An empty URL is never downloaded or tracked: the handlers come off, the worker never
			// runs and the component keeps its default picture.
			if (string.IsNullOrEmpty(loadablePictureData.PictureURL))
			{
				CancelWorker(worker);
			}
			else
			{
				_remoteLoadingList.Add(workerData);
				worker.RunWorkerAsync(workerData);
			}
		}
		
		private void OnDoWork(object sender, DoWorkEventArgs e)
		{
			var workerData = e.Argument as RemoteLoadablePictureData;
			DownloadAndSaveImage(workerData);
			e.Result = workerData;
		}
		
		private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			var workerData = (RemoteLoadablePictureData)e.Result;
			// The next update's ProcessRemoteLoadedPictures moves this record to the local queue.
			workerData.Loader.RunWorkerCompleted -= OnRunWorkerCompleted;
			workerData.Loader.DoWork -= OnDoWork;
			workerData.IsLoaded = true;
		}
		
		private void DownloadAndSaveImage(RemoteLoadablePictureData remoteLoadablePictureData)
		{
			// The callback is static on ServicePointManager, so setting it here affects every
			// HTTPS validation in the process.
			ServicePointManager.ServerCertificateValidationCallback = 
				MyRemoteCertificateValidationCallback;
			try
			{
				byte[] data;
				using (var webClient = new WebClient())
				{
					data = webClient.DownloadData(remoteLoadablePictureData.LoadablePictureData.PictureURL);
				}
				// A cancelled worker still downloads in full, since DownloadData blocks, but
				// writes no file.
				if (remoteLoadablePictureData.Loader.CancellationPending)
					return;
				File.WriteAllBytes(GetPicturePath(remoteLoadablePictureData.LoadablePictureData.FileName), data);
			}
			catch (Exception exception)
			{
				MonoLog.Log(MonoLogChannel.Exceptions, string.Format("DownloadAndSaveImage failed, exception: {0}, innerException : {1}",
					exception.Message, exception.InnerException == null ? string.Empty : exception.InnerException.Message));
				// No file exists after a failure, so when the record reaches the local queue
				// LoadLocalPicture shows the default picture.
				remoteLoadablePictureData.IsLoaded = true;
			}
		}
		
		private void CancelWorker(BackgroundWorker worker)
		{
			// Handlers come off first so a cancelled worker can never mark its record loaded;
			// CancelAsync itself only requests a stop.
			worker.RunWorkerCompleted -= OnRunWorkerCompleted;
			worker.DoWork -= OnDoWork;

			worker.CancelAsync();
		}
		
		private bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, 
			X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// Any error besides a chain error, such as a name mismatch or no certificate, rejects
			// the connection outright.
			if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None)
				return false;
			bool isOk = true;
			// If there are errors in the certificate chain, look at each error to determine the cause.
			if (sslPolicyErrors != SslPolicyErrors.None) 
			{
				// With chain errors, each status must be NoError or RevocationStatusUnknown: a
				// chain whose only problem is unknown revocation passes, one with UntrustedRoot
				// fails.
				for (int i=0; i<chain.ChainStatus.Length; i++)
				{
					if (chain.ChainStatus[i].Status != X509ChainStatusFlags.NoError &&
					    chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown) 
					{
						isOk = false;
					}
				}
			}
			return isOk;
		}
	}
}
