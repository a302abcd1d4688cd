"""Tests of the setup example and of the site started by run.sh; prints 'N passed, N failed'."""
import html.parser, http.cookiejar, os, re, subprocess, sys, tempfile, urllib.parse, urllib.request

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
SITE = 'http://localhost:%s/tryGrid/' % os.environ.get('PORT', '80')
tests = []


def test(f):
    tests.append(f)
    return f


class Form(html.parser.HTMLParser):
    """The fields a browser posts for a page: inputs, checked boxes and each select's chosen option."""
    def __init__(self, page):
        super().__init__()
        self.fields, self.select = [], None
        self.feed(page)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        if tag == 'input' and a.get('name') and 'disabled' not in a and a.get('type') != 'submit' \
                and (a.get('type') != 'checkbox' or 'checked' in a):
            self.fields.append((a['name'], a.get('value') or ''))
        elif tag == 'select':
            self.select = [a['name'], None, None]
        elif tag == 'option' and self.select:
            self.select[1] = self.select[1] if self.select[1] is not None else a['value']
            self.select[2] = a['value'] if 'selected' in a else self.select[2]

    def handle_endtag(self, tag):
        if tag == 'select':
            name, first, chosen = self.select
            self.fields.append((name, chosen if chosen is not None else first))
            self.select = None


class Browser:
    def __init__(self):
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))

    def get(self, path):
        self.path = path
        self.page = self.opener.open(SITE + path, timeout=60).read().decode('utf-8')
        return self.page

    def post(self, changes):
        """Posts the current page's form with the changed fields (a list posts each value)."""
        fields = [(n, v) for n, v in Form(self.page).fields if n not in changes]
        fields += [(n, x) for n, v in changes.items() for x in (v if isinstance(v, list) else [v])]
        data = urllib.parse.urlencode(fields).encode()
        self.page = self.opener.open(SITE + self.path, data, timeout=60).read().decode('utf-8')
        return self.page


def body_rows(page):
    return re.findall(r'<tr[^>]*>.*?</tr>', re.search(r'<tbody>(.*?)</tbody>', page).group(1))


@test
def setup_writes_shortcuts_and_opens_the_start_page():
    home, programs = tempfile.mkdtemp(), '/SmartGrid/SmartGrid Samples.url'
    if os.path.exists(programs):
        os.remove(programs)
    out = subprocess.run([os.path.join(ROOT, 'run.sh'), 'setup', 'tryGrid'], env=dict(os.environ, HOME=home),
                         capture_output=True, text=True, check=True).stdout
    for shortcut in (home + '/Desktop/SmartGrid Samples.url', programs):
        assert open(shortcut).read().split() == ['[InternetShortcut]', 'URL=http://localhost/tryGrid/'], shortcut
    assert 'IExplore.exe: http://localhost/tryGrid/index.htm' in out, out


@test
def webform1_computes_money_and_totals():
    page = Browser().get('WebForm1.aspx')
    first = body_rows(page)[0]
    assert 'value="23.00"' in first and '<td>115.00</td>' in first, first
    assert 'data-v="2079">2079<' in page
    assert '219615.00<br>贰拾壹万玖仟陆佰壹拾伍元整' in page
    assert 'colspan="3">销售情况' in page and '存货ID' not in page


@test
def webform1_submit_keeps_edits_and_marks_row_states():
    b = Browser()
    b.get('WebForm1.aspx')
    page = b.post({'Submit1': '提交'})
    assert len(body_rows(page)) == 7 and 'class="Modified"' not in page and 'class="Added"' not in page, 'unchanged post'
    page = b.post({'Submit1': '提交', 'DataGrid1$0$price': '201.06', 'DataGrid1$del': ['1', '2', '3', '4', '5', '6'],
                   'DataGrid1$new$inventory': '新存货', 'DataGrid1$new$unit': '0', 'DataGrid1$new$send': 'True'})
    rows = body_rows(page)
    assert len(rows) == 2 and '共 2 行' in page, rows
    assert rows[0].startswith('<tr class="Modified"') and 'value="201.06"' in rows[0] and '<td>1005.30</td>' in rows[0]
    assert rows[1].startswith('<tr class="Added"') and 'value="新存货"' in rows[1] and '"0" selected' in rows[1] \
        and 'value="True" checked' in rows[1] and 'value="5"' in rows[1]
    assert 'data-v="15">15<' in page and '1005.30<br>壹仟零伍元叁角<' in page
    page = b.post({'Submit1': '提交'})
    assert body_rows(page) == rows, 'edits kept'


@test
def webform2_loads_rows_on_demand_and_totals_all():
    b = Browser()
    page = b.get('WebForm2.aspx')
    assert len(body_rows(page)) == 4 and '共 11 行' in page and 'data-v="2986">2986<' in page
    assert page.count('oninput="sgFilter(this)"') == 6 and 'ondblclick="onRowDblClick(this)"' in page
    assert 'myLazyLoad();' in page
    assert len(body_rows(b.post({'__EVENTTARGET': 'DataGrid1', '__EVENTARGUMENT': 'more'}))) == 8
    assert len(body_rows(b.post({'__EVENTTARGET': 'DataGrid1', '__EVENTARGUMENT': 'more'}))) == 11


@test
def webform9_makes_columns_from_attributes_and_fixes_them_up():
    page = Browser().get('WebForm9.aspx')
    heads = re.findall(r'<th[^>]*>([^<]*)</th>', page)
    assert heads == ['编号', 'name', 'factory', 'address', 'phone', 'contact'], heads
    assert len(body_rows(page)) == 11 and '<td>CD034</td><td>TCL彩电</td>' in page


@test
def button_column_shows_a_button_with_each_value():
    page = Browser().get('ButtonColumn.aspx')
    assert re.findall(r'<input type="submit"[^>]*value="([^"]*)"', page) == ['TCL彩电', '联想电脑', '浪潮服务器']


@test
def datareader_lists_products_with_its_column_fix_ups():
    page = Browser().get('dataReader.aspx')
    grid = page[:page.index('MyUser1')]
    heads = re.findall(r'<th[^>]*>([^<]*)</th>', grid)
    assert heads == ['', 'ProductName', 'Discontinued', 'QuantityPerUnit', 'UnitPrice', 'UnitsInStock', 'UnitsOnOrder',
                     'ReorderLevel'], heads
    rows = body_rows(grid)
    assert len(rows) == 20 and '<td>Chai</td><td data-f="myLogicValueFormatter" data-v="False">' in rows[0]
    assert '<td>18.0000</td>' in rows[0] and 'Sir Rodney&#39;s Marmalade' in rows[19]


@test
def myuser_shows_the_shippers_sorted_in_the_browser():
    page = Browser().get('dataReader.aspx')
    shippers = body_rows(page[page.index('MyUser1'):])
    assert [re.findall('<td>([^<]*)</td>', r)[1] for r in shippers] == ['Speedy Express', 'United Package', 'Federal Shipping']
    assert 'onclick="sgSort(this,1)">CompanyName<' in page


def sql_connections():
    """The open connections that the SQL Server stand-in has accepted on port 1433."""
    return sum(1 for line in open('/proc/net/tcp') if line.split()[1].endswith(':0599') and line.split()[3] == '01')


@test
def datareader_sorts_on_the_server_both_ways_after_button5():
    open_before = max(sql_connections(), 1)
    b = Browser()
    b.get('dataReader.aspx')
    page = b.post({'Button5': '服务器端排序'})
    sort = re.search(r'__doPostBack\(&#39;SmartGrid1&#39;,&#39;(\d+)&#39;\)">UnitPrice<', page).group(1)
    prices = lambda page: re.findall(r'<td>(\d+\.\d{4})</td>', page)
    ascending = prices(b.post({'__EVENTTARGET': 'SmartGrid1', '__EVENTARGUMENT': sort}))
    assert ascending[:2] == ['6.0000', '9.2000'] and len(ascending) == 20, ascending
    assert prices(b.post({'__EVENTTARGET': 'SmartGrid1', '__EVENTARGUMENT': sort})) == ascending[::-1]
    assert 'onclick="sgSort(this,4)">UnitPrice<' in b.post({'Button6': '浏览器端排序'})
    assert sql_connections() <= open_before, 'the page, MyUser and each sort close their connections'


@test
def datareader_reads_picked_rows_and_changes_selection_mode():
    b = Browser()
    b.get('dataReader.aspx')
    page = b.post({'SmartGrid1$sel': ['0', '2'], 'Button1': '读取选中行'})
    assert re.findall(r'name="SmartGrid1\$sel" value="(\d+)" checked', page) == ['0', '2']
    assert 'class="sgsel"' not in b.post({'Button3': '不可选择'})
    assert 'class="sgsel"' in b.post({'Button2': '多选'})


if __name__ == '__main__':
    passed = failed = 0
    for t in tests:
        try:
            t()
            passed += 1
            print('ok', t.__name__)
        except Exception as e:
            failed += 1
            print('FAIL', t.__name__, repr(e))
    print('%d passed, %d failed' % (passed, failed))
    sys.exit(1 if failed else 0)
