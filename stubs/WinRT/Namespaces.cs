/*
 * STAND-IN for two WinRT namespaces, for the test build alone: DelFileItem.cs and
 * SecureFlashService.cs name them in usings that nothing in those files uses.
 */
namespace Windows.Storage
{
}

namespace Windows.Media.Capture
{
}
