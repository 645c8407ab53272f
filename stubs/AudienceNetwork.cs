// Stand-in for Audience Network's NativeAd (AudienceNetwork), an ad service that is not rebuilt: a test ad.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
	public class NativeAd : IDisposable
	{
		public Action NativeAdDidLoad;
		public Action<string> NativeAdDidFailWithError;
		public Action NativeAdWillLogImpression;
		public Action NativeAdDidClick;

		public string Title { get; private set; }
		public string CallToAction { get; private set; }
		public string CoverImageURL { get { return "test-cover"; } }
		public string IconImageURL { get { return "test-icon"; } }
		public Sprite CoverImage { get; private set; }
		public Sprite IconImage { get; private set; }

		readonly string placementId;
		bool disposed;

		public NativeAd(string placementId)
		{
			this.placementId = placementId;
		}

		public static implicit operator bool(NativeAd ad) { return ad != null && !ad.disposed; }

		public void RegisterGameObjectForImpression(GameObject gameObject, Button[] buttons, Camera camera)
		{
			foreach (Button button in buttons)
				button.onClick.AddListener(() => Raise(NativeAdDidClick));
		}

		/// <summary>
		/// The real SDK fetches an ad over the network and calls back later; this fires
		/// NativeAdDidLoad at once with a made-up title.
		/// </summary>
		public void LoadAd()
		{
			Title = "Test ad " + placementId;
			CallToAction = "Install";
			Raise(NativeAdDidLoad);
		}

		public IEnumerator LoadIconImage(string url)
		{
			yield return null;
			IconImage = Placeholder(url);
		}

		public IEnumerator LoadCoverImage(string url)
		{
			yield return null;
			CoverImage = Placeholder(url);
		}

		public void ExternalLogImpression()
		{
			Raise(NativeAdWillLogImpression);
		}

		public void Dispose()
		{
			disposed = true;
		}

		void Raise(Action callback)
		{
			if (!disposed && callback != null)
				callback();
		}

		static Sprite Placeholder(string name)
		{
			Sprite blank = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f);
			blank.name = name;
			return blank;
		}
	}
}
