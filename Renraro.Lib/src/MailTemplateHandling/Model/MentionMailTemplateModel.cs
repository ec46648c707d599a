/*
 * Holds the data for a mention notification mail: the ids and names of the feature and item, the
 * mentioned user, the commenting user, the comment text and the web client URL. The constructor
 * sets every property, and all of them stay settable afterwards.
 */
namespace Renraro.MailTemplateHandling.Model;

public class MentionMailTemplateModel
{
	public int MentionId { get; set; }

	public int FeatureId { get; set; }

	public string FeatureName { get; set; }

	public int ItemId { get; set; }

	public string ItemName { get; set; }

	public string UserName { get; set; }

	public string CommentUserName { get; set; }

	public string CommentText { get; set; }

	public string WebClientUrl { get; set; }

	public MentionMailTemplateModel(int mentionId, int featureId, string featureName, int itemId, string itemName, string userName, string commentUserName, string commentText, string webClientUrl)
	{
		MentionId = mentionId;
		FeatureId = featureId;
		FeatureName = featureName;
		ItemId = itemId;
		ItemName = itemName;
		UserName = userName;
		CommentUserName = commentUserName;
		CommentText = commentText;
		WebClientUrl = webClientUrl;
	}
}
