/// <summary>
/// Entities of every context that carries Asset.
/// </summary>
public partial interface IAssetEntity {

    AssetComponent asset { get; }
    bool hasAsset { get; }
}

/// <summary>
/// Entities of every context that carries the Teardown flag.
/// </summary>
public partial interface ITeardownEntity {

    bool isTeardown { get; set; }
}
