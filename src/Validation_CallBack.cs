/// <summary>
/// Receives the result of a receipt check (GRInAppPurchaseLambda.Invoke).
/// </summary>
public delegate void Validation_CallBack(GR_IAP_Validation result);
