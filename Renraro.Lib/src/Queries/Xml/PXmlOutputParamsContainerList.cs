/*
 * Keeps the global output parameters as a list of named containers and merges parameter sets into
 * it. Every way in (parsing child elements, a publication or another list) ends in
 * Apply(parameters, name). That call finds or adds the container by caption and sets each
 * parameter on it. WriteXml writes the containers back in the order they were first added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>
    /// Global parameters: &lt;GlobalParameters&gt; holding named parameter containers (&lt;OutputParameters
    /// caption="..."&gt;). Applying parameters to a container replaces those with the same id.
    /// </summary>
    public class PXmlOutputParamsContainerList : PXmlFragmentBase
    {
        public const string NAME = "GlobalParameters";

        private readonly List<PXmlOutputParameters> containers = new List<PXmlOutputParameters>();

        /// <summary>
        /// Builds from a minimal empty GlobalParameters element; only CreateEmpty reaches this
        /// constructor.
        /// </summary>
        private PXmlOutputParamsContainerList() : base(NAME, $"<{NAME} />")
        {
        }

        public PXmlOutputParamsContainerList(XElement xElement) : base(NAME, xElement)
        {
        }

        public static PXmlOutputParamsContainerList CreateEmpty()
        {
            return new PXmlOutputParamsContainerList();
        }

        public IEnumerable<PXmlOutputParameters> Values => containers;

        protected override void ProcessSubElement(XElement xElement)
        {
            var container = new PXmlOutputParameters(xElement);
            if (container.IsValid)
            {
                // Child containers whose captions differ only in case are merged into one
                // container rather than kept side by side.
                Apply(container.Parameters, container.Caption);
            }
        }

        /// <summary>
        /// The publication's settings go into the unnamed container, its languages as one value each.
        /// </summary>
        public void Apply(PXmlPublication publication)
        {
            var parameters = new List<PXmlOutputParameter>(publication.Parameters.Parameters);
            // A value such as "en, de" splits into en and de after trimming. RemoveEmptyEntries
            // drops only empty pieces, so "en, ,de" still yields a blank value between them, which
            // trims to nothing.
            var languages = (publication.Languages ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            parameters.Add(new PXmlOutputParameter(new XElement(PXmlOutputParameter.NAME, new XAttribute("id", "Languages"),
                languages.Select(l => new XElement(PXmlOutputParameterValue.NAME, l.Trim())))));
            // Languages is added after the publication's own parameters, so it is set last in the
            // unnamed container.
            Apply(parameters, "");
        }

        public void Apply(PXmlOutputParamsContainerList outputParamsContainerList)
        {
            foreach (var container in outputParamsContainerList.containers)
            {
                Apply(container.Parameters, container.Caption);
            }
        }

        /// <summary>
        /// Containers are matched by name ignoring case; a missing one is added.
        /// </summary>
        public void Apply(IEnumerable<PXmlOutputParameter> parameters, string containerName)
        {
            // Null and empty names therefore reach the same unnamed container.
            containerName = containerName ?? "";
            var container = containers.FirstOrDefault(c => string.Equals(c.Caption, containerName, StringComparison.OrdinalIgnoreCase));
            if (container == null)
            {
                container = new PXmlOutputParameters { Caption = containerName };
                containers.Add(container);
            }
            foreach (var parameter in parameters)
            {
                container.Set(parameter);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            foreach (var container in containers)
            {
                container.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
}
