// Stand-in for the Facebook SDK for Unity (not the real library): the result types that callbacks get.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }

	internal class Result : IGraphResult, ILoginResult
	{
		internal Result(IDictionary<string, object> resultDictionary, string error = null, Texture2D texture = null)
		{
			ResultDictionary = resultDictionary;
			Error = error;
			Texture = texture;
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public Texture2D Texture { get; private set; }
	}
}
