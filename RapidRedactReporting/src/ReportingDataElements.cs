using System;
using System.Collections.Generic;
using OCL_Logging;
using OCL_Persist;
using RapidRedactShared;
using System.Xml;
using System.Windows.Forms;
using OCL_Trapeze;
using System.Drawing.Drawing2D;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// A base redaction type element.
	/// </summary>
	public abstract class BaseRedactionTypeElement : IElement
	{
		/// <summary>
		/// Write this instance to the document.
		/// </summary>
		/// <param name="writer">Where to write to.</param>
		public abstract void Write(XmlWriter writer);


		/// <summary>
		/// Provides the name for GUI display.
		/// </summary>
		public abstract string Name { get; }
        public abstract string SanitisedName { get; }

		public abstract void Start(XmlHelper helper);
		

		/// <summary>
		/// Indicates the child types.
		/// </summary>
		public virtual Dictionary<string, Type> ChildTypes
		{
			get
			{
				// A fresh empty map is returned on each call, so elements have no child types
				// unless they override this.
				return new Dictionary<string, Type>();
			}
		}


		/// <summary>
		/// Called at the end of an element instance's existence.
		/// </summary>
		/// <param name="children">The child constants.</param>
		/// <param name="content">Any content.</param>
		public virtual void End(IElement[] children, string content)
		{
		}
	}

	/// <summary>
	/// A special redaction target element.
	/// </summary>
	class CannedTargetElement : BaseAutoTargetElement
	{
		/// <summary>
		/// Where this element is stored in the redaction data file.
		/// </summary>
		public const string XmlName = "SpecialTarget";
		/// <summary>
		/// Regexs aren't used with canned targets, but for forwards compatibility the attribute is supported.
		/// </summary>
		private const String regexAttrName = "regex";

		/// <summary>
		/// The regex.
		/// </summary>
		private String regex;

		/// <summary>
		/// The default value.
		/// </summary>
		private const String defaultRegex = null;


		/// <summary>Create an instance.</summary>
		public CannedTargetElement()
		{
		}
		
		
		/// <summary>Create an instance.</summary>
		/// <param name="target">The redaction type.</param>
		public CannedTargetElement(string target)
		{
			this.target = target;
			// defaultRegex is null, so Write omits the regex attribute for instances built this
			// way.
			regex = defaultRegex;
		}

		
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="searchTarget">The instance this represents.</param>
		public CannedTargetElement(CannedSearchTarget searchTarget)
		{
			target = searchTarget.RedactionSource;
			regex = searchTarget.RegularExpression;
			AddExemptionCodes(searchTarget.ExemptionCodes);
		}


		/// <summary>
		/// Write this instance to the document.
		/// </summary>
		/// <param name="writer">Where to write to.</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
			writer.WriteAttributeString(targetAttrName, target);
			// The regex attribute is written only when it is set, which keeps the file readable by
			// code that does not expect it.
			if (regex != null)
			{
				writer.WriteAttributeString(regexAttrName, regex);
			}
			foreach (ExemptionCodeElement exemptionCode in exemptionCodes)
			{
				exemptionCode.Write(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
       /// Provides the element in an elegible form for reporting.
		/// </summary>
		public override string Name
		{
			get
			{
				return CannedSearchTarget.GetName(target);
			}
		}


		public override void Start(XmlHelper helper)
		{
			base.Start(helper);
			// The attribute is optional here; if it is absent, regex is null.
			regex = helper.GetStringAttribute(regexAttrName, (string)null);
		}
	}

	
	/// <summary>
	/// A redaction target element of a bracketed target type.
	/// </summary>
	class BracketedTargetElement : BaseAutoTargetElement
	{
		/// <summary>
		/// Where this element is stored in the redaction data file.
		/// </summary>
		public const string XmlName = "BracketedTextTarget";

		/// <summary>
		/// Create an instance.
		/// </summary>
		public BracketedTargetElement()
		{
		}


		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="searchTarget">The instance this represents.</param>
		public BracketedTargetElement(BracketedTextSearchTarget searchTarget)
		{
			target = searchTarget.BracketTypeID;
			AddExemptionCodes(searchTarget.ExemptionCodes);
		}

		
		/// <summary>
		/// Write this instance to the document.
		/// </summary>
		/// <param name="writer">Where to write to.</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
			writer.WriteAttributeString(targetAttrName, target);
			foreach (ExemptionCodeElement exemptionCode in exemptionCodes)
			{
				exemptionCode.Write(writer);
			}
			writer.WriteEndElement();
		}

		
		/// <summary>
		/// Provides the exemption code in an eligible form for reporting.
		/// </summary>
		public override string Name
		{
			get
			{
				return BracketedTextSearchTarget.MakeName(BracketedTextSearchTarget.GetBracketType(target));
			}
		}
	}
	
	
	/// <summary>
	/// A redaction target element of a custom type.
	/// </summary>
	class CustomTargetElement : BaseAutoTargetElement
	{
		/// <summary>
		/// Where this element is stored in the redaction data file.
		/// </summary>
		public const string XmlName = "CustomTarget";
		/// <summary>
		/// Name of 'regex' attribute.
		/// </summary>
		private const String regexAttrName = "regex";

		/// <summary>
		/// The regex.
		/// </summary>
		private String regex;


		/// <summary>
		/// Create an instance.
		/// </summary>
		public CustomTargetElement()
		{
		}


		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="target">The redaction type.</param>
		public CustomTargetElement(string target)
		{
			this.target = target;
			// An empty regex is written as regex="" instead of being omitted.
			regex = "";
		}


		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="searchTarget">The instance this represents.</param>
		public CustomTargetElement(CustomRegexSearchTarget searchTarget)
		{
			// Use search target name rather than name in description list in case target is added but not yet
			// moved to description list.
			target = searchTarget.Name;
			regex = searchTarget.RegularExpression;
			AddExemptionCodes(searchTarget.ExemptionCodes);
		}


		/// <summary>
		/// Write this instance to the document.
		/// </summary>
		/// <param name="writer">Where to write to.</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
			writer.WriteAttributeString(targetAttrName, target);
			// Unlike the canned target, the regex attribute is always written, so it must not be
			// null.
			writer.WriteAttributeString(regexAttrName, regex);
			foreach (ExemptionCodeElement exemptionCode in exemptionCodes)
			{
				exemptionCode.Write(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
       /// Provides the element in an elegible form for reporting.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Custom redaction target: " + target;
			}
		}


		public override void Start(XmlHelper helper)
		{
			base.Start(helper);
			// Unlike CannedTargetElement, this uses the overload without a default value.
			regex = helper.GetStringAttribute(regexAttrName);
		}
	}

	/// <summary>
	/// The top-level element of the redaction data file.
	/// </summary>
	class ReportingDataRootElement : IElement
	{
		/// <summary>
		/// How this element is written in the redaction data file.
		/// </summary>
		public const string XmlName = "RapidRedact";

		/// <summary>
		/// The document element.
		/// </summary>
		private IDocumentElement documentElement;


		/// <summary>
		/// Write a document element.
		/// </summary>
		/// <param name="documentElement">The element to write.</param>
		/// <param name="writer">Where to write.</param>
		public static void Write(IDocumentElement documentElement, XmlWriter writer)
		{
			writer.WriteStartElement(XmlName);
			documentElement.Write(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// The document element.
		/// </summary>
		public IDocumentElement DocElement { get { return documentElement; } }


		
		/// <summary>
		/// Child element types.
		/// </summary>
		public Dictionary<String, Type> ChildTypes
		{
			get
			{
				Dictionary<String, Type> childTypes = new Dictionary<string,Type>();
				// Two child element names are accepted, giving two document element shapes; either
				// one becomes the DocElement.
				childTypes["RedactedDocument"] = typeof(DocumentElement);
				childTypes["DocumentInformation"] = typeof(V2DocumentElement);
				return childTypes;
			}
		}
		

		/// <summary>
		/// Called at the beginning of element instance's existence.
		/// </summary>
		/// <param name="helper"></param>
		public void Start(XmlHelper helper)
		{
		}

		
		/// <summary>
		/// Called at the end of an element instance's existence.
		/// </summary>
		/// <param name="children">The child constants.</param>
		/// <param name="content">Any content.</param>
		public void End(IElement[] children, String content)
		{
			foreach (IElement child in children)
			{
				AddDocumentElement(child);
			}
		}


		/// <summary>
		/// Add a document element to appropriate member.
		/// </summary>
		/// <param name="child">The child to consider adding.</param>
		private void AddDocumentElement(IElement child)
		{
			// If both kinds of child are present, the last one read wins.
			if (child as DocumentElement != null)
			{
				documentElement = child as DocumentElement;
			}
			if (child as V2DocumentElement  != null)
			{
				documentElement = child as V2DocumentElement;
			}
		}

	}
}
