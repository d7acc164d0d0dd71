using System.Collections.Generic;

namespace GoogleMobileAds.Common {
    // Interface for managing clients for custom native ads to allow different
    // platforms to provide their own implementation of the custom native ad.
    public interface ICustomNativeTemplateClient {
		// Returns the compliance template ID.
        string GetTemplateId();

		// Get a byte[] representation of an image.
        byte[] GetImageByteArray(string key);

		// Get a list of strings that correspond to the available assets.
        List<string> GetAvailableAssetNames();

		// Get text for a specific asset.
        string GetText(string key);

		// Called when the user has clicked the custom native ad.
        void PerformClick(string assetName);

        // Called when an impression has been recorded for a custom native ad.
        void RecordImpression();
    }
}
