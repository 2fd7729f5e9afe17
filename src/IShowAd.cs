using System;

/// <summary>
/// An ad that LoadingScreen shows while it loads; exactly one of the callbacks follows each Show.
/// </summary>
public interface IShowAd
{
    event Action OnCloseCallBack;
    event Action OnFailCallBack;

    void Show();
    void Preload();
    void ClearCloseCallBack();
    void ClearFailCallBack();
}
