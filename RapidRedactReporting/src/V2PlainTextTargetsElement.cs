/*
 * Reads a "RedactionTargets" list of version-2 Target children and wraps each target's text in a
 * PlainTextTargetElement. V2DocumentElement appends these to its search targets.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class V2PlainTextTargetsElement : IElement {
		public const string XmlName = "RedactionTargets";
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
			// Children that are not V2TargetElement are skipped.
			if (child is V2TargetElement) {
				PlainTextTargetElement target = new PlainTextTargetElement((child as V2TargetElement).Target);
				targets.Add(target);
			}
		}
	}
}
