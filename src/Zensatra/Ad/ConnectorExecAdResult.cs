/*
 * Posts a batch of banner results to exec_ad_result. Each entry becomes a map of result_type (the
 * enum as an int) and ad_code from AdConfig.Id2Code, and the array goes under "result". There is
 * no response callback, so only the shared handling applies, and the caller reads success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーへのWebConnector.
/// </summary>
namespace Zensatra.Ad
{
	public class ConnectorExecAdResult : Connector
	{
		public IEnumerator Connect(List<AdResult.Result> results)
		{
			string url = AdConfig.AD_SERVER_URL + "/index.php/exec_ad_result";
			yield return StartCoroutine(
				_Connect(url,
					delegate(Dictionary<string, object> dic)
					{
						// 登録する情報追加
						dic["result"]  = results.ConvertAll (
							delegate(AdResult.Result r)
							{
								Dictionary<string, object> dic2 = new Dictionary<string, object>();
								dic2["result_type"]  = (int)r.resultType;
								dic2["ad_code"]      = AdConfig.Id2Code(r.adNetworkId);
								return dic2;
							}).ToArray();
					},
					null));
		}
	}
}
