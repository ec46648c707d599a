/*
 * Describes a job that downloads a set of assets with rendering options, and stores it as an XML
 * element whose children hold JSON. One constructor takes the ids and options directly and drops
 * duplicate ids. The other rebuilds both from an element made by Serialize, reading Parameters and
 * then AssetIds. Validate rejects missing options or an empty id list. Every option except
 * AssetType is nullable, so an unset value can be told apart from a chosen one.
 */
using Renraro.Drawing;
using Renraro.Localization;
using Renraro.Model.Binaries;
using Lorviro;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class AssetDownloadParameters
    {
        /// <summary>
        /// This is the only option with a default. Unset nullable options stay null after a round
        /// trip, because nulls are dropped when serializing, while AssetType is always written.
        /// </summary>
        public BinaryDataType AssetType { get; set; } = BinaryDataType.Digital;
        public string Format { get; set; }
        public bool? UseBinaryIdAsFilename { get; set; }
        public bool? DownloadOriginal { get; set; }
        public Color? BackgroundColor { get; set; }
        public Color? CanvasColor { get; set; }
        public Size? ImageSize { get; set; }
        public ImageFit? ImageFit { get; set; }
        public float? Dpi { get; set; }
        public bool? UsePoi { get; set; }
        public int? Quality { get; set; }
        public TiffCompression? TiffCompression { get; set; }
        public ColorProfile? ColorProfile { get; set; }        
    }

    public class AssetDownloadJobAction : JobAction_Base
    {
        public IReadOnlyCollection<Guid> AssetIds { get; } = new List<Guid>();
        public AssetDownloadJobAction(IEnumerable<Guid> assetIds, AssetDownloadParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (assetIds == null)
            {
                throw new ArgumentNullException(nameof(assetIds));
            }            

            Parameters = parameters;
            // Duplicates are removed keeping first-seen order, e.g. [a, b, a] becomes [a, b]. Ids
            // read back through Deserialize are kept exactly as stored.
            AssetIds = assetIds.Distinct().ToList();
        }

        public AssetDownloadJobAction(XElement jobActionXElement)
        {
            if (jobActionXElement == null)
            {
                throw new ArgumentNullException(nameof(jobActionXElement));
            }

            Deserialize(jobActionXElement, out var p, out var a);

            Parameters = p;
            AssetIds = a;
        }

        public AssetDownloadParameters Parameters { get; }
        public override JobActionType ActionType => JobActionType.DownloadAssets;

        public override bool DoesProduceResult()
        {
            return true;
        }

        public override void Validate()
        {
            base.Validate();

            // This case can only arise through the XML constructor, since the other constructor
            // rejects null. The JSON text null in the Parameters element deserializes to null.
            if (Parameters == null)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.DP_ASSET_DOWNLOAD_INVALID_PARAMETERS));
            }

            if (AssetIds.Count == 0)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.DP_ASSET_DOWNLOAD_INVALID_ASSET_IDS));
            }
        }

        public override XElement AsXElement() => Serialize(this);

        /// <summary>
        /// The copy gets its own id list but shares the same Parameters object, so setting a
        /// property on that object changes both actions.
        /// </summary>
        public override object Clone() => new AssetDownloadJobAction(AssetIds, Parameters);

        internal static XElement Serialize(AssetDownloadJobAction jobAction)
        {
            // Each child holds compact single-line JSON. Null options are left out rather than
            // written as null.
            var assetIdsElem = new XElement("AssetIds", JsonConvert.SerializeObject(jobAction.AssetIds, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, Formatting = Formatting.None }));
            var parametersElem = new XElement("Parameters", JsonConvert.SerializeObject(jobAction.Parameters, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, Formatting = Formatting.None }));            

            return JobActionRootElement(jobAction.ActionType, assetIdsElem, parametersElem);
        }

        internal static void Deserialize(XElement rootElement, out AssetDownloadParameters parameters, out IReadOnlyCollection<Guid> assetIds)
        {
            var parElem = rootElement.Element("Parameters");
            if (parElem == null)
            {
                throw new Exception("There is no child element named 'Parameters' in Job Action element!");
            }

            // Parameters is read before AssetIds, so an element missing both children reports only
            // the Parameters error.
            parameters = JsonConvert.DeserializeObject<AssetDownloadParameters>(parElem.Value);

            var assIdsElem = rootElement.Element("AssetIds");
            if (assIdsElem == null)
            {
                throw new Exception("There is no child element named 'AssetIds' in Job Action element!");
            }

            assetIds = JsonConvert.DeserializeObject<List<Guid>>(assIdsElem.Value);            
        }
    }
}
