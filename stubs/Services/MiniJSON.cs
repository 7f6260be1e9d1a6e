// Stands in for the Facebook SDK's MiniJSON namespace: src/ names it in a using and uses nothing from it.
namespace Facebook.MiniJSON {}
