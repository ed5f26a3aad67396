/*
 * Base class for server requests. It builds a dictionary of common fields, lets the subclass add
 * its own, packs the dictionary with MsgPack, POSTs it through WWW and unpacks the response. It
 * then converts byte arrays to strings and maps to string-keyed dictionaries, applies
 * result_send_mode to AdResult, and passes the data to the subclass callback. success becomes true
 * only when the request had no error and parsing and the callback finished without an exception.
 * Subclasses run _Connect as a coroutine and read success afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// サーバーへのWebConnector.
/// </summary>
namespace Zensatra.Ad
{
	using MsgPack;

	public abstract class Connector : MonoBehaviour
	{
		BoxingPacker boxingPacker = new BoxingPacker();

		/// <summary>
		/// OSCodeの取得
		/// </summary>
		protected int OS_CODE{
			// Android and the Windows editor give 1, iPhone and the OSX editor give 2, and every
			// other platform gives 0.
			get {
				if(Application.platform == RuntimePlatform.Android
					|| Application.platform == RuntimePlatform.WindowsEditor)
				{
					return 1;
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer
					|| Application.platform == RuntimePlatform.OSXEditor)
				{
					return 2;
				}
				return 0;
				
			}
		}

		/// <summary>
		/// Reset to false at the start of each _Connect, so after the coroutine ends it reflects
		/// that call only.
		/// </summary>
		public bool success { get; protected set; }

		protected IEnumerator _Connect(string url,
			Action<Dictionary<string, object>> onCreatePostData, Action<Dictionary<string, object>> onParseResponse)
		{
			success = false;

			Dictionary<string, object> dic = CreatePostData();
			if (onCreatePostData != null)
				onCreatePostData(dic);

			if (Debug.isDebugBuild)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine(url);
				sb.Append(ToStringMsgPackData(dic));

				Debug.Log(sb.ToString());
			}

			byte[] postData = boxingPacker.Pack(dic);
			using (WWW www = new WWW(url, postData))
			{
				yield return www;

				// WWWロードの終りまで待つ
				if (string.IsNullOrEmpty(www.error))
				{
					try
					{
						// success is set only after ParseResponse and the subclass callback
						// return. An exception leaves it false, and debug builds rethrow it.
						ParseResponse(www, onParseResponse);
						success = true;
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						if (Debug.isDebugBuild)
							throw e;
					}
				}
				else
					Debug.Log("www.error=" + www.error);
			}
		}

		/// <summary>
		/// Fields sent with every request. onCreatePostData runs afterwards, so a subclass using
		/// the same key would overwrite these.
		/// </summary>
		Dictionary<string, object> CreatePostData()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic ["app_code"]	= AdConfig.appCode;
			dic ["ver_lib"]		= "1.1.1";
			dic ["os_code"]		= OS_CODE;
			dic ["ver_app"]		= AdConfig.appVersion;

			return dic;
		}

		void ParseResponse(WWW www, Action<Dictionary<string, object>> onParseResponse)
		{
			// The response root must be a map; any other shape throws here, and _Connect catches
			// it.
			Dictionary<string, object> msgpackData = (Dictionary<string, object>)ConvertMsgPackData(boxingPacker.Unpack(www.bytes));

			if (Debug.isDebugBuild)
				Debug.Log(ToStringMsgPackData(msgpackData));

			// The value arrives as a string and is parsed before the enum cast. A non-numeric
			// value throws and leaves success false. Going through AdResult.instance creates
			// AdResult if it does not exist yet.
			if (msgpackData.ContainsKey("result_send_mode"))
				AdResult.instance.resultSendMode = (AdConfig.ResultSendMode)int.Parse((string)msgpackData["result_send_mode"]);

			// それぞれの命令ごとのレスポンスチェック
			if (onParseResponse != null)
				onParseResponse(msgpackData);
		}

		/// <summary>
		/// Works recursively: byte[] becomes a UTF-8 string, object[] becomes List&lt;object&gt;,
		/// and a map becomes Dictionary&lt;string, object&gt; with byte[] keys decoded. Any other
		/// value type throws, which is why callers read numbers as strings and parse them.
		/// </summary>
		object ConvertMsgPackData(object o)
		{
			if (o == null)
				return "null";
			else if (o is byte[])
			{
				return Encoding.UTF8.GetString((byte[])o);
			}
			else if (o is object[])
			{
				List<object> l = new List<object>();
				foreach (object obj in (object[])o)
					l.Add(ConvertMsgPackData(obj));

				return l;
			}
			else if (o is Dictionary<object, object>)
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				foreach (KeyValuePair<object, object> kv in (Dictionary<object, object>)o)
					dic.Add(Encoding.UTF8.GetString((byte[])kv.Key), ConvertMsgPackData(kv.Value));

				return dic;
			}
			else
				throw new Exception("not support responce object=" + o.ToString());
		}

		/// <summary>
		/// Debug-only pretty printer that indents each nesting level by one more space. For
		/// example, a map with a=1 prints "dic[1]{", then " a=1,", then "}".
		/// </summary>
		string ToStringMsgPackData(object o, string intent = "")
		{
			string subIntent = intent + " ";

			if (o == null)
				return "null";
			else if (o is object[])
				o = new List<object>((object[])o);

			if (o is List<object>)
			{
				List<object> l = (List<object>)o;
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("list[" + l.Count + "]{");

				foreach(object p in l)
					sb.AppendFormat("{0}{1},\n", subIntent, ToStringMsgPackData(p, subIntent));

				sb.Append(intent + "}");

				return sb.ToString();
			}
			else if (o is Dictionary<string, object>)
			{
				Dictionary<string, object> dic = (Dictionary<string, object>)o;
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("dic[" + dic.Count + "]{");

				foreach(KeyValuePair<string, object> kv in dic)
					sb.AppendFormat("{0}{1}={2},\n", subIntent, kv.Key, ToStringMsgPackData(kv.Value, subIntent));

				sb.Append(intent + "}");

				return sb.ToString();
			}

			return o.ToString();
		}
	}
}
