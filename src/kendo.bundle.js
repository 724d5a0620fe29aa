// The client bundle; Kendo UI reads the global jQuery.
window.jQuery = window.$ = require("jquery");
require("@progress/kendo-ui");
require("@progress/kendo-ui/js/kendo.aspnetmvc");
require("@progress/kendo-ui/css/web/kendo.default-v2.min.css");
