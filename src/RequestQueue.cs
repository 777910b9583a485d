/*
 * Keeps pending requests as Hashtables in order, along with a separate list of failed ones.
 * Callers read front, process it, then pop. Setting use marks the head as in progress, so
 * front-priority pushes land behind it instead of ahead of it. Failed requests are stored with
 * setRequestError and put back through push by retry, newest failure first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//********************************************************************
///! リクエストキュー。
//********************************************************************
[System.Serializable]
public class RequestQueue {
	//********************************************************************
	//! プロパティ
	//********************************************************************
	// キュー.
	private List<Hashtable>	requestQueue;
	// エラー.
	private List<Hashtable>	errorRequest = null;
	// 使用されているか.
	private bool usingFlag;

	//********************************************************************
	//! コンストラクタ
	//********************************************************************
	public RequestQueue() {
		requestQueue	= new List<Hashtable>();
		errorRequest	= new List<Hashtable>();	
	}
	
	//********************************************************************
	//! 積まれているか
	//********************************************************************
	public bool empty {
		get {
			return (requestQueue.Count == 0);
		}
	}

	//********************************************************************
	//! エラー件数
	//********************************************************************
	public int errorCount {
		get {
			return errorRequest.Count;
		}
	}
	
	//********************************************************************
	//! 使用フラグ
	//********************************************************************
	public bool use {
		set {
			// The flag can only turn on while something is queued; assigning true to an empty
			// queue leaves it false.
			usingFlag = value && !empty;
		}
		get {
			return usingFlag;
		}
	}
	
	//********************************************************************
	//! 先頭を取得します.
	//********************************************************************
	public Hashtable front {
		get {
			return requestQueue.Count > 0 ? requestQueue[0] : null;
		}
	}

	//********************************************************************
	//! 差込
	//********************************************************************
	public void push(Hashtable request) {
		bool pushFront = false;
		// A request may carry a boolean PUSH_FRONT entry; without it, the request goes to the
		// tail.
		if( request.ContainsKey("PUSH_FRONT") ) {
			pushFront = (bool)request["PUSH_FRONT"];
		}
		if( pushFront ) {
			// While the head is in use it stays at index 0, so the urgent request goes next at
			// index 1; for example, [A (in use), B] plus C gives [A, C, B].
			if( usingFlag ) {
				requestQueue.Insert(1, request);// inserted front second
			}
			else {
				requestQueue.Insert(0, request);// inserted front
			}
		}
		else {
			requestQueue.Add(request);			// inserted last.
		}
	}

	//********************************************************************
	//! リセット
	//********************************************************************
	public void reset() {
		// Clears only the pending requests and the flag; the error list and errorCount are kept.
		usingFlag = false;
		requestQueue.Clear();
	}

	//********************************************************************
	//! 取り出し
	//********************************************************************
	public void pop() {
		if( requestQueue.Count > 0) {
			requestQueue.RemoveAt(0);
		}
	}

	//********************************************************************
	//! エラー設定
	//********************************************************************
	public void setRequestError(Hashtable request) {
		// Errors are stacked at index 0, so retry takes the most recent failure first.
		errorRequest.Insert(0, request);
	}
	
	//********************************************************************
	//! リトライ
	//********************************************************************
	public void retry() {
		if( errorRequest.Count > 0 ) {
			Hashtable request = errorRequest[0];
			errorRequest.RemoveAt(0);
			// Going through push means a retried request's PUSH_FRONT entry is applied again.
			push(request);
		}
	}

	//********************************************************************
	//! 検索
	//********************************************************************
	public Hashtable find(string hashKey, object param) {
		if( empty ) {
			return null;
		}
		foreach (Hashtable request in requestQueue) {
			// Matching uses the stored value's Equals, so the types must match: a boxed int 1 does
			// not equal a long 1. The first match from the head is returned.
			if( request.ContainsKey(hashKey) && request[hashKey].Equals(param) ) {
				return request;
			}
		}
		return null;
	}

}
