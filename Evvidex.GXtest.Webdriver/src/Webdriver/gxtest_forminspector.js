// Run by ElementFinder.LoadJSFormInspectorFunction through ExecuteScript: defines gx.inspector, which finds the
// elements a GeneXus web form renders for a control name. GeneXus renders a control with its name in upper case
// as id (a variable &Name as vNAME), a grid row's control with the suffix _0001, _0002..., a control inside a web
// component or the master page with the component's prefix (W0010..., MPW0005...) and a grid as <Name>ContainerTbl.
window.gx = window.gx || {};
gx.inspector = {
    ids: function (name) {
        var n = String(name).replace(/^&/, '').toUpperCase();
        return String(name).charAt(0) === '&' ? ['V' + n] : [n, 'V' + n];
    },
    component: function (el) {
        var wc = el.parentElement ? el.parentElement.closest('.gxwebcomponent') : null;
        return wc ? (wc.getAttribute('data-gx-name') || wc.id) : '';
    },
    find: function (filter, suffix) {
        var ids = gx.inspector.ids(filter.ctrl_gxid), row = filter.row ? '_' + ('000' + filter.row).slice(-4) : '';
        var prefix = /^((MP)?W\d{4})*/, found = [];
        document.querySelectorAll('[id], input[type=radio][name]').forEach(function (el) {
            var key = (el.type === 'radio' && el.name ? el.name : el.id).replace(prefix, '').toUpperCase();
            for (var i = 0; i < ids.length; i++) {
                if (key === ids[i] + row + suffix.toUpperCase() && found.indexOf(el) < 0) found.push(el);
            }
        });
        return found.filter(function (el) {
            return !filter.gxobjectWC || gx.inspector.component(el).toLowerCase() === String(filter.gxobjectWC).toLowerCase();
        });
    },
    describe: function (el) {
        var isInput = /^(INPUT|SELECT|TEXTAREA)$/.test(el.tagName);
        var text = el.tagName === 'SELECT' ? (el.selectedIndex >= 0 ? el.options[el.selectedIndex].text : '') : (el.innerText || '');
        return {
            id: el.id,
            inMasterPage: /^MPW\d{4}/.test(el.id),
            cmpctrl_gxid: gx.inspector.component(el),
            value: isInput ? String(el.value) : text,
            text: text,
            isEnabled: !el.disabled,
            isComponent: el.classList.contains('gxwebcomponent'),
            validationText: el.getAttribute('data-gx-validation') || ''
        };
    },
    elements: function (filter) {
        return gx.inspector.find(filter, '').map(gx.inspector.describe);
    },
    grids: function (filter) {
        return gx.inspector.find({ ctrl_gxid: filter.ctrl_gxid, gxobjectWC: filter.gxobjectWC }, 'ContainerTbl').map(function (el) {
            var result = gx.inspector.describe(el);
            result.rows = el.tBodies.length > 0 ? el.tBodies[0].rows.length : 0;
            return result;
        });
    },
    messages: function () {
        var msgs = [];
        document.querySelectorAll('.ErrorViewer span, .ErrorViewer div').forEach(function (el) {
            if (el.innerText) msgs.push(el.innerText);
        });
        return msgs;
    }
};
