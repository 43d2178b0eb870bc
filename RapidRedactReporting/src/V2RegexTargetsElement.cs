/*
 * Reads a "RegularExpressionTargets" list of version-2 Target children and wraps each target's
 * text in a CannedTargetElement. V2DocumentElement appends these to its search targets. Children
 * of other types are skipped.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class V2RegexTargetsElement : IElement {
		public const string XmlName = "RegularExpressionTargets";
		private List<BaseAutoTargetElement> targets = new List<BaseAutoTargetElement>();

		public IEnumerable<BaseAutoTargetElement> Targets {
			get {
				return targets;
			}
		}

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ V2TargetElement.XmlName, typeof(V2TargetElement) },
				};
			}
		}

		public void Start(XmlHelper helper) {
		}

		public void End(IElement[] children, string content) {
			foreach (IElement child in children) {
				AddTarget(child);
			}
		}

		private void AddTarget(IElement child) {
			if (child is V2TargetElement) {
				V2TargetElement target = child as V2TargetElement;
				BaseAutoTargetElement element = MakeTargetElement(target.Target);
				targets.Add(element);
			}
		}

		/// <summary>
		/// The single place where a target name becomes a CannedTargetElement.
		/// </summary>
		private BaseAutoTargetElement MakeTargetElement(string targetName) {
			return new CannedTargetElement(targetName);
		}
	}
}
