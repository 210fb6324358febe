// Stand-in for the Batch SDK's plug-in and unlock module (not Batch): every code is invalid unless a test's own call registers an offer for it; answers come on the next frame; no network.
using System.Collections.Generic;
using UnityEngine;

namespace Batch {
	public class Config {
		public string AndroidAPIKey;
		public string IOSAPIKey;
	}

	public class BatchPlugin : MonoBehaviour {
		public UnlockModule Unlock { get; private set; } = new UnlockModule();
		public Config config { get; private set; }

		/// <summary>
		/// This stub only keeps the config. The Batch plug-in starts its SDK with it.
		/// </summary>
		public void StartPlugin(Config _config) { config = _config; }

		private void Update() { Unlock.deliver(); }
	}

	public class UnlockModule {
		private static readonly Dictionary<string, Offer> offers = new Dictionary<string, Offer>();
		private readonly List<string> requests = new List<string>();

		public event RedeemCodeSuccessHandler RedeemCodeSuccess;
		public event RedeemCodeFailedHandler RedeemCodeFailed;
		public event RedeemAutomaticOfferHandler RedeemAutomaticOffer;

		// Test-only: redeeming _code once gives _offer.
		public static void StandInRegisterOffer(string _code, Offer _offer) { offers[_code] = _offer; }

		public void RedeemCode(string _code) { requests.Add(_code); }

		internal void deliver() {
			foreach (string code in requests.ToArray()) {
				requests.Remove(code);
				Offer offer;
				if (code != null && offers.TryGetValue(code, out offer)) {
					offers.Remove(code);
					if (RedeemCodeSuccess != null) {
						RedeemCodeSuccess(code, offer);
					}
				} else if (RedeemCodeFailed != null) {
					RedeemCodeFailed(code, FailReason.INVALID_CODE, new CodeErrorInfo { Type = CodeErrorInfoType.UNKNOWN_CODE });
				}
			}
		}
	}

	public class Offer {
		public List<Feature> Features { get; private set; } = new List<Feature>();
		public List<Resource> Resources { get; private set; } = new List<Resource>();
		public Dictionary<string, string> AdditionalParameters { get; private set; } = new Dictionary<string, string>();

		public Offer(string _reference) { }
	}

	public class Feature {
		public string Reference { get; private set; }
		public string Value { get; private set; }

		public Feature(string _reference, string _value, string _extra, long _ttl) {
			Reference = _reference;
			Value = _value;
		}
	}

	public class Resource {
		public string Reference { get; private set; }
		public int Quantity { get; private set; }

		public Resource(string _reference, string _extra, int _quantity) {
			Reference = _reference;
			Quantity = _quantity;
		}
	}

	public class CodeErrorInfo {
		public CodeErrorInfoType Type { get; set; }
	}
}
