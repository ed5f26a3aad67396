// Stands in for WebViewObject, the native web view plugin: nothing is drawn; it keeps what it is
// given (callback, margins, page, visibility).
using System;

public class WebViewObject : UnityEngine.Object {
	Action<string> callback;
	int left, top, right, bottom;
	string data;
	bool visible;

	public void Init(Action<string> cb) {
		callback = cb;
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public void LoadData(string html) {
		data = html;
	}

	public void SetVisibility(bool v) {
		visible = v;
	}
}
