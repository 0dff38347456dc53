/*
 * Converts handlers of the types PurchaseResultHandler, VoidHandler and ValueHandler into
 * delegates of other signatures: System.Action<string,string>, Action<string>, Action<int>,
 * Action<bool> and PlayHaven.DismissHandler. Each adapter class stores the handler passed to its
 * constructor, and its Invoke forwards the call to that handler. The static Adapt method creates a
 * new adapter and returns a delegate bound to that adapter's Invoke. StringActionAdapter and
 * DismissAdapter drop the incoming arguments and call their handler with none.
 */
using UnityEngine;
using System;
using System.Linq;
using Boo.Lang;
using UnityScript.Lang;

namespace CompilerGenerated{
	[System.Serializable]
	internal sealed class PurchaseAdapter{
		protected PurchaseResultHandler purchaseHandler;
		public PurchaseAdapter(PurchaseResultHandler from){
			purchaseHandler = from;
		}
		public void Invoke(string purchase, string developerPayload){
			purchaseHandler.Invoke(purchase, developerPayload);
		}
		public static System.Action<string,string> Adapt(PurchaseResultHandler from){
			return new System.Action<string,string>(new PurchaseAdapter(from).Invoke);
		}
	}
	[System.Serializable]
	internal sealed class StringActionAdapter{
		protected VoidHandler actionHandler;
		public StringActionAdapter(VoidHandler from){
			actionHandler = from;
		}
		/// <summary>
		/// The string argument is dropped, so every name reaches the handler as the same
		/// argument-free call.
		/// </summary>
		public void Invoke(string name_string){
			actionHandler.Invoke();
		}
		public static System.Action<string> Adapt(VoidHandler from){
			return new System.Action<string>(new StringActionAdapter(from).Invoke);
		}
	}
	[System.Serializable]
	internal sealed class IntAdapter{
		protected ValueHandler valueHandler;
		public IntAdapter(ValueHandler from){
			valueHandler = from;
		}
		public void Invoke(int experience){
			valueHandler.Invoke(experience);
		}
		/// <summary>
		/// The same ValueHandler type is also wrapped by BoolAdapter below, which passes bool
		/// values to it instead of int.
		/// </summary>
		public static System.Action<int> Adapt(ValueHandler from){
			return new System.Action<int>(new IntAdapter(from).Invoke);
		}
	}
	[System.Serializable]
	internal sealed class BoolAdapter{
		protected ValueHandler flagHandler;
		public BoolAdapter(ValueHandler from){
			flagHandler = from;
		}
		public void Invoke(bool use_arrow){
			flagHandler.Invoke(use_arrow);
		}
		public static System.Action<bool> Adapt(ValueHandler from){
			return new System.Action<bool>(new BoolAdapter(from).Invoke);
		}
	}
	[System.Serializable]
	internal sealed class DismissAdapter{
		protected VoidHandler dismissHandler;
		public DismissAdapter(VoidHandler from){
			dismissHandler = from;
		}
		/// <summary>
		/// requestId and dismissType are ignored, so every dismiss type triggers the same handler
		/// call.
		/// </summary>
		public void Invoke(int requestId, PlayHaven.DismissType dismissType){
			dismissHandler.Invoke();
		}
		public static PlayHaven.DismissHandler Adapt(VoidHandler from){
			return new PlayHaven.DismissHandler(new DismissAdapter(from).Invoke);
		}
	}
}
