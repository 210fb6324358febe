using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;


/// <summary>
/// Logging helpers; the Log overloads compile away entirely unless ALLOW_DEBUG_LOGGING is defined,
/// but the print helpers always log.
/// </summary>
public class EasyDebug : MonoBehaviour 
{
	const string DEFAULT_CHAR = ":";

	/// <summary>
	/// Logs debug messages framed with the default line symbol.
	/// </summary>
	/// <param name="_message">Message.</param>
	[Conditional ("ALLOW_DEBUG_LOGGING")]
	public static  void Log(string _message)
	{
		string _line = DEFAULT_CHAR;
		// Frames the message with a row of five line symbols above and below, each on its own
		// line.
		string _symbol = "\n" + _line + _line + _line + _line + _line + "\n";
		string message = _symbol + _message + _symbol;
		UnityEngine.Debug.Log (message);
	}


	public static void printArray<T>(T[] _collection)
	{
		string _message = string.Empty;
		foreach(T _item in _collection)
		{
			_message += _item.ToString() + "\n";
		}
		// Trims the trailing newline; an empty array logs an empty string.
		_message = _message.Substring (0, Mathf.Max (0, _message.Length - 1));
		UnityEngine.Debug.Log (_message);
	}


	public static void printList<T>(List<T> _collection)
	{
		string _message = string.Empty;
		foreach(T _item in _collection)
		{
			_message += _item.ToString() + "\n";
		}
		// Same trim as printArray.
		_message = _message.Substring (0, Mathf.Max (0, _message.Length - 1));
		UnityEngine.Debug.Log (_message);
	}


	public static void printDictionary(Dictionary<object, object> _collection)
	{
		string _message = string.Empty;
		foreach(KeyValuePair<object, object> _item in _collection)
		{
			// Each entry prints as "key: value"; a null key or value throws on ToString.
			_message += _item.Key.ToString() + DEFAULT_CHAR + " " + _item.Value.ToString () + "\n";
		}
		// Same trim as the other print helpers.
		_message = _message.Substring (0, Mathf.Max (0, _message.Length - 1));
		UnityEngine.Debug.Log (_message);
	}


	/// <summary>
	/// Logs debug messages with custom line character symbol(ex: =).
	/// </summary>
	/// <param name="_message">Message.</param>
	[Conditional("ALLOW_DEBUG_LOGGING")]
	public static  void Log(string _lineSymbol, string _message)
	{
		string _symbol = "\n" + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + "\n";
		string message = _symbol + _message + _symbol;
		UnityEngine.Debug.Log (message);
	}


	[Conditional("ALLOW_DEBUG_LOGGING")]
	public static void Log(string _lineSymbol, string _message, params  object[] _arguments)
	{
		string _symbol = "\n" + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + _lineSymbol + "\n";
		string message = _symbol + _message + _symbol;
		// The framed text, symbols included, goes through string.Format, so braces in the line
		// symbol or message count as format items.
		UnityEngine.Debug.Log (string.Format (message, _arguments));
	}
}
