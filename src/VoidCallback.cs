// 引数・戻り値なしのコールバック
public delegate void VoidCallback();
