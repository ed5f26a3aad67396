/*
 * Posts a batch of movie results to exec_ad_result_movie. Each entry becomes a map of result_type
 * (the enum as an int) and ad_code from AdConfig.Id2Code(movieId), sent as an array under
 * "result". There is no response callback, so the caller only reads success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーへのWebConnector.
/// </summary>
namespace Zensatra.Ad
{
	public class ConnectorExecAdResultMovie : Connector
	{
		public IEnumerator Connect(List<AdResult.ResultMovie> results)
		{
			string url = AdConfig.AD_SERVER_URL + "/index.php/exec_ad_result_movie";
			yield return StartCoroutine(
				_Connect(url,
					delegate(Dictionary<string, object> dic)
					{
						// 登録する情報追加
						dic["result"]  = results.ConvertAll (
							delegate(AdResult.ResultMovie r)
							{
								Dictionary<string, object> dic2 = new Dictionary<string, object>();
								dic2["result_type"]  = (int)r.resultType;
								dic2["ad_code"]      = AdConfig.Id2Code(r.movieId);
								return dic2;
							}).ToArray();
					},
					null));
		}
	}
}
