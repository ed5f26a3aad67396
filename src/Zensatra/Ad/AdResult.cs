/*
 * Queues banner and movie ad events (banner load success or failure, clicks, movie shows and
 * finishes), saves the queue to a binary file after each change, and posts it to the server in
 * batches. Access goes through the lazily created instance, whose Awake loads the saved queue and
 * keeps the object across scene loads, while any later AdResult destroys its own GameObject. Each
 * AddResult appends and saves, then sends at once unless the mode is InBoot and fewer than 100
 * entries of that kind are queued; in Stop mode events are dropped. _SendResult posts a snapshot
 * of banner results, then of movie results, and removes the sent entries only if every non-empty
 * upload succeeded. Connector responses can overwrite resultSendMode, which is saved with the
 * queue.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdResult : MonoBehaviour
	{
		/*******************************************************************************************/
		#region Instance
		/*******************************************************************************************/

		protected static AdResult _instance;

		/// <summary>
		/// AddComponent runs Awake immediately on the new active GameObject, so _instance is
		/// already assigned when the getter returns.
		/// </summary>
		public static AdResult instance
		{
			get
			{
				if (_instance == null)
					CreateInstance();

				return _instance;
			}
		}

		public static AdResult CreateInstance()
		{
			return new GameObject("AdResult").AddComponent<AdResult>();
		}

		#endregion
		/*******************************************************************************************/
		#region MonoBehaviour
		/*******************************************************************************************/

		void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
				// Load runs Init first, so both lists exist after Awake even when no file exists
				// or reading fails.
				_instance.Load();
				DontDestroyOnLoad(_instance.gameObject);
			}
			else
				Destroy(gameObject);
		}

		/// <summary>
		/// resultSendMode here is the loaded value; with no save file Init leaves EveryTime, so no
		/// send happens at boot.
		/// </summary>
		void Start()
		{
			// OnStart内とかで、ないとSendResultに処理が戻ってこないためここでSend
			if (resultSendMode == AdConfig.ResultSendMode.InBoot)
				SendResult();
		}

		/// <summary>
		/// Resuming from pause in InBoot mode flushes the queue; the editors are skipped.
		/// </summary>
		void OnApplicationPause(bool pause)
		{
			if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.OSXEditor)
			{
				return;
			}

			if (!pause && resultSendMode == AdConfig.ResultSendMode.InBoot)
				SendResult();
		}

		/// <summary>
		/// EveryTime makes every AddResult send immediately.
		/// </summary>
		void Init()
		{
			results			= new List<Result>();
			resultsMovie	= new List<ResultMovie>();
			resultSendMode	= AdConfig.ResultSendMode.EveryTime;
		}

		#endregion
		/*******************************************************************************************/
		#region Load / Save / Delete
		/*******************************************************************************************/

		private static readonly string path = Application.persistentDataPath + "/Zc604vCYd3";

		/// <summary>
		/// The layout is an int32 banner count, two bytes per Result, an int32 movie count, two
		/// bytes per ResultMovie, and one mode byte; for example 3 banner and 1 movie entries take
		/// 4+6+4+2+1 = 17 bytes.
		/// </summary>
		void Read(BinaryReader r)
		{
			int cnt = r.ReadInt32();
			while (cnt-- > 0)
				results.Add(new Result(r));

			cnt = r.ReadInt32();
			while (cnt-- > 0)
				resultsMovie.Add(new ResultMovie(r));

			resultSendMode	= (AdConfig.ResultSendMode)r.ReadByte();
		}

		/// <summary>
		/// The write order must match Read field for field, or the next Load fails and discards the
		/// file.
		/// </summary>
		void Write(BinaryWriter w)
		{
			w.Write(results.Count);
			results.ForEach(obj => obj.Write(w));

			w.Write(resultsMovie.Count);
			resultsMovie.ForEach(obj => obj.Write(w));

			w.Write((byte)resultSendMode);
		}

		/// <summary>
		/// On any read error the file is deleted and Init resets the lists, dropping entries read
		/// before the error, so the next launch starts empty instead of failing again.
		/// </summary>
		void Load()
		{
			Init();

			if (!File.Exists(path))
				return;

			try
			{
				byte[] saveData = File.ReadAllBytes(path);

				using (MemoryStream ms = new MemoryStream(saveData))
					using (BinaryReader r = new BinaryReader(ms))
						Read(r);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				File.Delete(path);
				Init();
				// 開発中は例外で止める
				if (Debug.isDebugBuild)
					throw e;
			}
		}
 
		/// <summary>
		/// The whole state is written to memory first and then to the file in one call, so every
		/// Save rewrites the full queue. Outside debug builds a failure is only logged, and the
		/// queue stays in memory.
		/// </summary>
		void Save()
		{
			try
			{
				byte[] saveData = null;

				using (MemoryStream ms = new MemoryStream())
				{
					using (BinaryWriter w = new BinaryWriter(ms))
						Write(w);

					saveData = ms.ToArray();
				}

				File.WriteAllBytes(path, saveData);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				// 開発中は例外で止める
				if (Debug.isDebugBuild)
					throw e;
			}
		}

		#endregion
		/*******************************************************************************************/
		#region Result
		/*******************************************************************************************/

		public class Result
		{
			/// <summary>
			/// Stored as one byte, so only enum values 0 to 255 survive a save and reload.
			/// </summary>
			public AdConfig.ResultType	resultType;
			public AdNetwork.Id			adNetworkId;

			public Result() {}

			public Result(BinaryReader r)
			{
				Read(r);
			}

			public void Read(BinaryReader r)
			{
				resultType	= (AdConfig.ResultType)r.ReadByte();
				adNetworkId	= (AdNetwork.Id)r.ReadByte();
			}

			public void Write(BinaryWriter w)
			{
				w.Write((byte)resultType);
				w.Write((byte)adNetworkId);
			}
		}

		/// <summary>
		/// Public so Connector.ParseResponse can replace it with the server's result_send_mode.
		/// </summary>
		public AdConfig.ResultSendMode	resultSendMode;
		List<Result>					results;
		/// <summary>
		/// True while _SendResult runs, so another SendResult does not upload the same entries
		/// twice.
		/// </summary>
		bool							connecting;

		/// <summary>
		/// A failed reload is still recorded, as Failed, so the server receives failures as well
		/// as shows.
		/// </summary>
		public void OnFinishReloadBanner(AdNetwork.Id _id, bool result)
		{
			AddResult(result ? AdConfig.ResultType.Success : AdConfig.ResultType.Failed, _id);
		}

		public void OnClickBanner(AdNetwork.Id _id)
		{
			AddResult(AdConfig.ResultType.Click, _id);
		}

		/// <summary>
		/// Saving before any send keeps the event even if the app stops mid-upload. In InBoot mode,
		/// with 99 banner entries queued, the 100th triggers SendResult, which also uploads any
		/// queued movie entries.
		/// </summary>
		void AddResult(AdConfig.ResultType _resultType, AdNetwork.Id _adNetworkId)
		{
			if (resultSendMode == AdConfig.ResultSendMode.Stop)
				return;

			results.Add(new Result()
				{
					resultType	= _resultType,
					adNetworkId	= _adNetworkId
				});

			Save();

			if (resultSendMode == AdConfig.ResultSendMode.InBoot &&
				results.Count < 100)
			{
				return;
			}

			SendResult();
		}

		/// <summary>
		/// With an upload already running, the call does nothing; new entries wait for the next
		/// trigger.
		/// </summary>
		void SendResult()
		{
			if (results.Count == 0 && resultsMovie.Count == 0)
				return;

			if (!connecting)
				StartCoroutine(_SendResult());
		}

		IEnumerator _SendResult()
		{
			connecting = true;

			// A copy, so entries added while the request runs are not part of this batch and stay
			// queued after the RemoveAll below.
			List<Result> resultsSend = new List<Result>(results);
			if (resultsSend.Count > 0)
			{
				ConnectorExecAdResult connector = gameObject.AddComponent<ConnectorExecAdResult>();
				yield return StartCoroutine(connector.Connect(resultsSend));

				bool success = connector.success;
				Destroy(connector);

				// A banner failure returns before the movie upload, so both queues stay intact for
				// a later retry.
				if (!success)
				{
					connecting = false;
					yield break;
				}
			}

			List<ResultMovie> resultsSendMovie = new List<ResultMovie>(resultsMovie);
			if (resultsSendMovie.Count > 0)
			{
				ConnectorExecAdResultMovie connector = gameObject.AddComponent<ConnectorExecAdResultMovie>();
				yield return StartCoroutine(connector.Connect(resultsSendMovie));

				connecting = false;
				bool success = connector.success;
				Destroy(connector);

				if (!success)
					yield break;
			}

			// Matching is by object reference, so only the snapshot's own objects are removed.
			results.RemoveAll(obj => resultsSend.Contains(obj));
			resultsMovie.RemoveAll(obj => resultsSendMovie.Contains(obj));
			connecting = false;

			Save();
		}

		#endregion
		/*******************************************************************************************/
		#region ResultMovie
		/*******************************************************************************************/

		public class ResultMovie
		{
			public AdConfig.ResultTypeMovie	resultType;
			public AdNetworkMovie.Id		movieId;

			public ResultMovie() {}

			public ResultMovie(BinaryReader r)
			{
				Read(r);
			}

			public void Read(BinaryReader r)
			{
				resultType	= (AdConfig.ResultTypeMovie)r.ReadByte();
				movieId		= (AdNetworkMovie.Id)r.ReadByte();
			}

			public void Write(BinaryWriter w)
			{
				w.Write((byte)resultType);
				w.Write((byte)movieId);
			}
		}

		List<ResultMovie> resultsMovie;

		public void OnShowMovie(AdNetworkMovie.Id _id)
		{
			// The argument type selects the movie overload of AddResult.
			AddResult(AdConfig.ResultTypeMovie.Show, _id);
		}

		public void OnFinishMovie(AdNetworkMovie.Id _id, bool success)
		{
			AddResult(success ? AdConfig.ResultTypeMovie.Success : AdConfig.ResultTypeMovie.Failed, _id);
		}

		/// <summary>
		/// Same flow as the banner overload, but the 100-entry threshold counts movie entries only.
		/// </summary>
		void AddResult(AdConfig.ResultTypeMovie _resultType, AdNetworkMovie.Id _movieId)
		{
			if (resultSendMode == AdConfig.ResultSendMode.Stop)
				return;

			resultsMovie.Add(new ResultMovie()
				{
					resultType	= _resultType,
					movieId		= _movieId
				});

			Save();

			if (resultSendMode == AdConfig.ResultSendMode.InBoot &&
				resultsMovie.Count < 100)
			{
				return;
			}

			SendResult();
		}

		#endregion
	}
}
