namespace WixBuilderT4Lib
{
}
