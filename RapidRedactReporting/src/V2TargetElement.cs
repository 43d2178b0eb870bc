/*
 * Reads a version-2 "Target" element whose only data is its text content, which End stores and
 * Target returns.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class V2TargetElement : IElement {
		public const string XmlName = "Target";

		private string target;

		public string Target {
			get {
				return target;
			}
		}

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type>();
			}
		}

		public void Start(XmlHelper helper) {
		}

		public void End(IElement[] children, string content) {
			target = content;
		}
	}
}
